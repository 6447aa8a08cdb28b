/*
 * Describes one layer by its ID, depth, visibility, color, name and lock flag. ID and color can
 * only be read after construction, while depth, visibility, name and lock state have setters and
 * can be changed by the code that holds the instance.
 */
using System.Drawing;

namespace IBookComposer.Data
{
    class LayerEvidence
    {
        private int layerID;
        private int layerDepth;
        private bool layerVisibility;
        private Color layerColor;
        private string layerName;
        private bool locked;
        private string password;

        internal int LayerID
        {
            get { return layerID; }
        }
        internal int LayerDepth
        {
            get { return layerDepth; }
            set { layerDepth = value; }
        }
        internal bool LayerVisibility
        {
            get { return layerVisibility; }
            set { layerVisibility = value; }
        }
        internal Color LayerColor
        {
            get { return layerColor; }
        }
        internal string LayerName
        {
            get { return layerName; }
            set { layerName = value; }
        }
        internal bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }
        internal string Password
        {
            get { return password; }
        }

        /// <summary>
        /// Depth is not among the constructor's arguments, so a new layer has depth 0 until
        /// LayerDepth is assigned.
        /// </summary>
        internal LayerEvidence(int layerID, bool layerVisibility, Color layerColor, string layerName, bool locked)
        {
            this.layerID = layerID;
            this.layerColor = layerColor;
            this.layerName = layerName;
            this.locked = locked;
            this.layerVisibility = layerVisibility;
      }
    }
}
