/*
 * Event data that hands one Link object to handlers through the read-only InteractivityLink
 * property.
 */
using System;
using IBookComposer.Data;

namespace IBookComposer
{
    class InteractivityEventArgs : System.EventArgs
    {
        private Link link;
        internal Link InteractivityLink{
            get { return link; }
        }
        internal InteractivityEventArgs(Link link)
        {
            this.link = link;
        }
    }
}
