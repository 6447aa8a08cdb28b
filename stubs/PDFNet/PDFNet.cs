// Stands for the PDF SDK's library entry points (pdftron.PDFNet), its exception
// (pdftron.Common.PDFNetException) and its matrix (pdftron.Common.Matrix2D). The work behind them is
// done with PdfPig (structure, text, images) and PDFium through Docnet.Core (rendering).
using System;

namespace pdftron
{
    /// <summary>
    /// Nothing has to be set up for PdfPig and PDFium, so these only keep the calls of the program.
    /// </summary>
    public static class PDFNet
    {
        public static void Initialize(string licenseKey)
        {
        }

        public static void Terminate()
        {
        }

        public static bool SetResourcesPath(string path)
        {
            return true;
        }
    }
}

namespace pdftron.Common
{
    /// <summary>
    /// Thrown for every PDF failure: a missing or damaged file, a page that cannot be read or rendered.
    /// </summary>
    public class PDFNetException : Exception
    {
        public PDFNetException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Affine matrix [a b 0; c d 0; h v 1] of the PDF: (x, y) goes to (a x + c y + h, b x + d y + v).
    /// </summary>
    public class Matrix2D
    {
        public double m_a;
        public double m_b;
        public double m_c;
        public double m_d;
        public double m_h;
        public double m_v;

        public Matrix2D(double a, double b, double c, double d, double h, double v)
        {
            this.m_a = a;
            this.m_b = b;
            this.m_c = c;
            this.m_d = d;
            this.m_h = h;
            this.m_v = v;
        }

        public void Mult(ref double x, ref double y)
        {
            double newX = this.m_a * x + this.m_c * y + this.m_h;
            y = this.m_b * x + this.m_d * y + this.m_v;
            x = newX;
        }
    }
}

// The program imports these namespaces of the SDK but uses none of their types.
namespace pdftron.SDF
{
    internal static class SdfNamespace
    {
    }
}

namespace pdftron.Filters
{
    internal static class FiltersNamespace
    {
    }
}
