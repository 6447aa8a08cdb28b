/*
 * Event data holding a list of LayerEvidence entries; the list is stored by reference and the
 * getter returns that same list, not a copy.
 */
using System;
using System.Collections.Generic;
using IBookComposer.Data;

namespace IBookComposer
{
    class LayerDropDownEventArgs : System.EventArgs
    {
        private List<LayerEvidence> layersEvidence;
        internal List<LayerEvidence> LayersEvidence
        {
            get { return layersEvidence; }
        }
        internal LayerDropDownEventArgs(List<LayerEvidence> layersEvidence)
        {
            this.layersEvidence = layersEvidence;
        }
    }
}
