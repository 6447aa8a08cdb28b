using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Answers the modal dialogs a job opens, as a user would, and notes their captions.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        internal readonly List<string> Seen = new List<string>();
        readonly Timer timer = new Timer { Interval = 100 };

        internal Dialogs(DialogResult answer)
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    Seen.Add(form.Text);
                    form.DialogResult = answer;
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
