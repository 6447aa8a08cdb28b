/*
 * Event data that passes one Link to handlers through CreatedLink; the reference is set once in
 * the constructor.
 */
using System;
using IBookComposer.Data;

namespace IBookComposer
{
    class LinkCreateEventArgs : System.EventArgs
    {
        private Link createdLink;
        internal Link CreatedLink
        {
            get { return createdLink; }
        }
        internal LinkCreateEventArgs(Link createdLink)
        {
            this.createdLink = createdLink;
        }
    }
}
