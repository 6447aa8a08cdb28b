/*
 * Event data carrying a single LayerEvidence by reference, so handlers can change its settable
 * members such as visibility or lock state.
 */
using System;
using IBookComposer.Data;

namespace IBookComposer
{
    class LayerChangeEventArgs : System.EventArgs
    {
        private LayerEvidence layerEvidenceArg;
        internal LayerEvidence LayerEvidenceArg
        {
            get { return layerEvidenceArg; }
        }
        internal LayerChangeEventArgs(LayerEvidence layerEvidenceArg)
        {
            this.layerEvidenceArg = layerEvidenceArg;
        }
    }
}
