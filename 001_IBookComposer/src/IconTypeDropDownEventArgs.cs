/*
 * Event data wrapping a list of LinkTypeInfo entries; the list reference passed in is stored as
 * is, so later changes to it show through LinkTypeInfoList.
 */
using System;
using System.Collections.Generic;
using IBookComposer.Data;

namespace IBookComposer
{
    class IconTypeDropDownEventArgs : System.EventArgs
    {
        private List<LinkTypeInfo> linkTypeInfoList;
        internal List<LinkTypeInfo> LinkTypeInfoList
        {
            get { return linkTypeInfoList; }
        }
        internal IconTypeDropDownEventArgs(List<LinkTypeInfo> linkTypeInfoList)
        {
            this.linkTypeInfoList = linkTypeInfoList;
        }
    }
}
