// Stands for the PDF SDK's outline types pdftron.PDF.Bookmark, Action and Destination, and its
// rasterizer choice PDFRasterizer.Type, as far as the program names them (PDFium always renders).
namespace pdftron.PDF
{
    public class Bookmark
    {
        private Action action;

        internal Bookmark(Action action)
        {
            this.action = action;
        }

        public Action GetAction()
        {
            return this.action;
        }
    }

    public class Action
    {
        public enum Type
        {
            e_GoTo
        }

        private Destination destination;

        internal Action(Destination destination)
        {
            this.destination = destination;
        }

        public bool IsValid()
        {
            return this.destination != null;
        }

        public new Type GetType()
        {
            return Type.e_GoTo;
        }

        public Destination GetDest()
        {
            return this.destination;
        }
    }

    public class Destination
    {
        private Page page;

        internal Destination(Page page)
        {
            this.page = page;
        }

        public Page GetPage()
        {
            return this.page;
        }
    }

    public class PDFRasterizer
    {
        public enum Type
        {
            e_BuiltIn
        }
    }
}
