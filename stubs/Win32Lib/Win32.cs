// Stand-in for Win32Lib: the Win32 message numbers that IBookComposerForm.WndProc uses.
namespace Win32Lib
{
    internal class Win32
    {
        internal enum Msgs
        {
            WM_SIZE = 0x05,
            WM_ERASEBKGND = 0x14
        }
    }
}
