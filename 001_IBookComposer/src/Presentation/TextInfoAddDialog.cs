/*
 * A dialog prefilled with a text note. Cancel is enabled only when textInfoNeeded is false, and
 * TextInfo changes only when OK is clicked, so it stays empty after Cancel.
 */
using System;
using System.Windows.Forms;

namespace IBookComposer.Presentation
{
    internal partial  class TextInfoAddDialog : Form
    {

        private string textInfo="";
        internal string TextInfo
        {
            get { return textInfo; }
        }
        internal TextInfoAddDialog(string predefinedInfo, bool textInfoNeeded)
        {
            InitializeComponent();
            textInfoTxtBox.Text = predefinedInfo;
            if (!textInfoNeeded)
            {
                cancelBtn.Enabled = true;
            }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            textInfo = textInfoTxtBox.Text; 
        }
    }
}
