/*
 * Subclasses the Flash ActiveX host and declares constants for the Win32 mouse-move and
 * left-button messages.
 */
using System.Windows.Forms;
using AxShockwaveFlashObjects;

namespace InteractiveAnimationViewer
{
    class CustomShockwaveFlash : AxShockwaveFlash
    {
        private const int WM_MOUSEMOVE = 512;
        private const int WM_LBUTTONDOWN = 513;
        private const int WM_LBUTTONUP = 514;
    }
}
