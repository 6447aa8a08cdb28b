/*
 * Event data carrying one IBsettings.CustomToolMode value, fixed in the constructor and read
 * through the CustomToolMode property.
 */
using System;

namespace IBookComposer
{
    class ToolModeEventArgs : System.EventArgs
    {
        private IBsettings.CustomToolMode customToolMode;
        internal IBsettings.CustomToolMode CustomToolMode
        {
            get { return customToolMode; }
        }
        internal ToolModeEventArgs(IBsettings.CustomToolMode customToolMode)
        {
            this.customToolMode = customToolMode;
        }
    }
}
