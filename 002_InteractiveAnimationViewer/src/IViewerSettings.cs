using System.Drawing; //Color

namespace InteractiveAnimationViewer
{//-----------------------------------------------------------------------------   
    /// <summary>
    /// Trieda statických inštančných konštánt
    /// </summary>    
    class IViewerSettings
    {
        // Farba gradientu ľavý horný roh – biely
        internal static Color GradientStartColor = Color.FromArgb(255, 255, 255);

        // Farba gradientu pravý dolný roh – oranžový
        internal static Color GradientEndColor = Color.FromArgb(255, 204, 0);

        // nábeh gradientu
        internal static float BorderWidth = 12f;  // 12 = nábeh gradientu na všetkých stranách

        /// <summary>
        /// GetProcessesByName matches this without the extension, so a renamed executable silently
        /// stops all messages.
        /// </summary>
        internal static readonly string MenuProcessName = "MpsSjMenu";

        internal static readonly string DictionaryProcessName = "MojPrvySlovnikSj";

        /// <summary>
        /// The relative path resolves against the current working directory, not the executable's
        /// folder.
        /// </summary>
        internal static readonly string HelpFilePath = @"..\Prirucka\prirucka.pdf";

        // Font a pozícia textu v pravom dolnom rohu hry
        internal static readonly Font GameNameFont = new Font("Arial CE", 16);
        internal static readonly SolidBrush GameNameBrush = new SolidBrush(Color.White);
        internal static readonly Point GameNamePoint = new Point(110, 2);

        internal static bool MovingWholeForm = false;

    }
}
