// Stand-in for the DirectShow interop (QuartzTypeLib) that plays sounds. Audio output is a device
// that is not here: the filter graph keeps its state and plays nothing.
using System.IO;
using System.Runtime.InteropServices;

namespace QuartzTypeLib
{
    internal interface IMediaControl
    {
        void RenderFile(string strFilename);
        void Run();
        void Stop();
    }

    internal class FilgraphManager : IMediaControl
    {
        // E_FAIL, as DirectShow reports a file it cannot render; EC_COMPLETE ends playback.
        private const int E_FAIL = unchecked((int)0x80004005);
        private const int EC_COMPLETE = 0x01;

        private string fileName;
        private bool running;

        public void RenderFile(string strFilename)
        {
            if (!File.Exists(strFilename))
                throw new COMException("Cannot render " + strFilename, E_FAIL);
            this.fileName = strFilename;
        }

        public void Run()
        {
            this.running = this.fileName != null;
        }

        public void Stop()
        {
            this.running = false;
        }

        internal void WaitForCompletion(int msTimeout, out int pEvCode)
        {
            this.running = false;
            pEvCode = EC_COMPLETE;
        }
    }
}
