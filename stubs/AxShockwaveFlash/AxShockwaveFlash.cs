// Stand-in for the ActiveX Flash player control (AxShockwaveFlashObjects.AxShockwaveFlash), which
// cannot run here. It keeps the loaded movie, whether it plays and the numbers set per target and
// property, and paints the movie's file name and scale so a screen shows what happened.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    class AxShockwaveFlash : Control
    {
        private readonly Dictionary<string, double> properties = new Dictionary<string, double>();

        internal string Movie { get; private set; }

        internal bool Playing { get; private set; }

        internal int FrameNum { get; private set; }

        internal void LoadMovie(int layer, string url)
        {
            this.Movie = url;
            this.FrameNum = 0;
            this.Invalidate();
        }

        internal void Play()
        {
            this.Playing = this.Movie != null;
            this.Invalidate();
        }

        internal void Stop()
        {
            this.Playing = false;
            this.Invalidate();
        }

        internal void Forward()
        {
            this.FrameNum++;
            this.Invalidate();
        }

        internal void TSetPropertyNum(string target, int property, double number)
        {
            this.properties[target + ":" + property] = number;
            this.Invalidate();
        }

        internal double TGetPropertyAsNumber(string target, int property)
        {
            double number;
            this.properties.TryGetValue(target + ":" + property, out number);
            return number;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.Movie != null)
            {
                string text = String.Format("{0}\n{1}, scale {2}%", Path.GetFileName(this.Movie),
                    this.Playing ? "playing" : "stopped", this.TGetPropertyAsNumber("/", 2));
                e.Graphics.DrawString(text, this.Font, Brushes.Black, 10, 10);
            }
        }
    }
}
