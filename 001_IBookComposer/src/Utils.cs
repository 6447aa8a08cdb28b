/*
 * Shared helpers for the composer's Windows integration. It declares the shell SHFileOperation
 * call with its operation and flag constants. It picks MessageBox options that follow a control's
 * right-to-left setting and checks whether the current Windows user holds given rights on a
 * folder. It also registers the book and multimedia file extensions so that the shell opens them
 * with the viewer or the multimedia player. Every registry write goes through SetRegistryValue,
 * which creates missing keys and swallows permission and IO failures, so a registration call can
 * finish with some entries unwritten.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;


using System.Security.Permissions;
using System.Security.Policy;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using System.Security.Cryptography;
namespace IBookComposer
{
    static class Utils
    {
          
        #region Constants for management folders

        /// <summary>
        /// Values for SHFILEOPSTRUCT: FO_ codes select the operation, and FOF_ bits are OR-ed into
        /// its flags. For example, FOF_NOCONFIRMATION | FOF_NOCONFIRMMKDIR = 0x0210 suppresses both
        /// prompts.
        /// </summary>
        internal const int FO_COPY = 2;
        internal const int FO_DELETE = 3;
        internal const int FOF_NOCONFIRMATION = 0x0010;
        internal const int FOF_ALLOWUNDO = 0x0040;
        internal const int FOF_FILESONLY = 0x0080;
        internal const int FOF_NOCONFIRMMKDIR = 0x0200;

        #endregion

        #region Shell function DLL import

        /// <summary>
        /// SHFileOperation returns 0 on success and a nonzero error code otherwise. The struct is
        /// passed by reference so the shell can write results back into it.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        internal static extern int SHFileOperation(ref SHFILEOPSTRUCT FileOp);
        #endregion

        internal static string DatabaseAccessKey = "DATABASE_ACCESS_KEY_PLACEHOLDER", SecondaryAccessKey= "SECONDARY_ACCESS_KEY_PLACEHOLDER";

        /// <summary>
        /// Returns options for MessageBox.Show so that a message box reads right-to-left when the
        /// sender does. A sender that is not a Control gets no options (0).
        /// </summary>
        static internal MessageBoxOptions GetMessageBoxOptions(object sender)
        {
            MessageBoxOptions mso;
            mso = (MessageBoxOptions)0;
            Control oControl;
            oControl = sender as System.Windows.Forms.Control;
            if (oControl != null)
            {

                RightToLeft eRightToLeft;
                eRightToLeft = oControl.RightToLeft;
                // All the work is in the loop header: it climbs the parent chain while the value
                // read is Inherit, so the nearest explicit setting decides.
                for (Control control = oControl; eRightToLeft == RightToLeft.Inherit && control != null; control = control.Parent, eRightToLeft = control.RightToLeft)
                {
                }
                // Only Yes adds RightAlign and RtlReading; No leaves the options at 0.
                if (eRightToLeft == RightToLeft.Yes)
                {
                    mso = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
                }
            }
            return mso;
        }
        /// <summary>
        /// Reports whether the current user holds all of fileSystemRights on the folder, judged by
        /// the first access rule that names the user's account directly. Explicit and inherited
        /// rules are both read. Rules for groups the user belongs to are not matched, so rights
        /// given only through a group yield false.
        /// </summary>
        internal static bool TestDirectoryAccessRights(string directory,FileSystemRights fileSystemRights)
        {

            DirectoryInfo dir = new DirectoryInfo(directory);
            AuthorizationRuleCollection acl;
            try
            {
                acl = dir.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));
            }
            catch (PlatformNotSupportedException)
            {
                // Mono keeps no ACLs. It marks a folder read-only when the user may not write to
                // it, and write access is the only right asked for.
                return (dir.Attributes & FileAttributes.ReadOnly) == 0;
            }
            
            string loggedUser = WindowsIdentity.GetCurrent().Name.ToUpper();
            foreach (FileSystemAccessRule rule in acl)
            {

                if (loggedUser == rule.IdentityReference.Value.ToUpper())
                {
                    // The first matching rule decides alone. For a Write request against an Allow
                    // rule granting Modify, Modify contains every Write bit, so the masked value
                    // equals Write and the result is true. A matching Deny rule gives false, and
                    // later rules are never read.
                    return rule.AccessControlType == AccessControlType.Allow && fileSystemRights == (rule.FileSystemRights & fileSystemRights);

                }
            }
            // No rule names the user, so the answer is false.
            return false;
        }
        #region Method for register presentation file ext. on PC

        /// <summary>
        /// Registers five extensions: .wlp opens with IBookLightViewer.exe, and .fro, .frz, .frv
        /// and .frf open with Multimedia.exe. Each gets four default values: the ProgID under
        /// HKCR\.ext, the open command under the ProgID, and Extensions entries under HKCU and
        /// HKLM. Paths come from Environment.CurrentDirectory, so the registration points at the
        /// working directory at call time.
        /// </summary>
        internal static void ReassociateApps()
        {
            SetRegistryValue(Registry.ClassesRoot, ".wlp", "IBook.IBookLightBook");
            // With a working directory of C:\IBook the command becomes
            // "C:\IBook\IBookLightViewer.exe" "%1". The shell replaces %1 with the opened file's
            // path, and the quotes keep paths with spaces whole.
            SetRegistryValue(Registry.ClassesRoot, "IBook.IBookLightBook\\shell\\open\\command", "\"" + System.Environment.CurrentDirectory + "\\IBookLightViewer.exe" + "\" \"%1\"");
            // The HKCU Extensions key name has no leading dot, while the HKLM one below keeps it.
            SetRegistryValue(Registry.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\Extensions\\wlp", System.Environment.CurrentDirectory + "\\IBookLightViewer.exe ^.wlp");
            SetRegistryValue(Registry.LocalMachine, "Software\\Microsoft\\Windows\\CurrentVersion\\Extensions\\.wlp", System.Environment.CurrentDirectory + "\\IBookLightViewer.exe ^.wlp");

            SetRegistryValue(Registry.ClassesRoot, ".fro", "IBook.Illustration");
            SetRegistryValue(Registry.ClassesRoot, "IBook.Illustration\\shell\\open\\command", "\"" + System.Environment.CurrentDirectory + "\\Multimedia.exe" + "\" \"%1\"");
            SetRegistryValue(Registry.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\Extensions\\fro", System.Environment.CurrentDirectory + "\\Multimedia.exe ^.fro");
            SetRegistryValue(Registry.LocalMachine, "Software\\Microsoft\\Windows\\CurrentVersion\\Extensions\\.fro", System.Environment.CurrentDirectory + "\\Multimedia.exe ^.fro");

            SetRegistryValue(Registry.ClassesRoot, ".frz", "IBook.Audio");
            SetRegistryValue(Registry.ClassesRoot, "IBook.Audio\\shell\\open\\command", "\"" + System.Environment.CurrentDirectory + "\\Multimedia.exe" + "\" \"%1\"");
            SetRegistryValue(Registry.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\Extensions\\frz", System.Environment.CurrentDirectory + "\\Multimedia.exe ^.frz");
            SetRegistryValue(Registry.LocalMachine, "Software\\Microsoft\\Windows\\CurrentVersion\\Extensions\\.frz", System.Environment.CurrentDirectory + "\\Multimedia.exe ^.frz");

            SetRegistryValue(Registry.ClassesRoot, ".frv", "IBook.Video");
            SetRegistryValue(Registry.ClassesRoot, "IBook.Video\\shell\\open\\command", "\"" + System.Environment.CurrentDirectory + "\\Multimedia.exe" + "\" \"%1\"");
            SetRegistryValue(Registry.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\Extensions\\frv", System.Environment.CurrentDirectory + "\\Multimedia.exe ^.frv");
            SetRegistryValue(Registry.LocalMachine, "Software\\Microsoft\\Windows\\CurrentVersion\\Extensions\\.frv", System.Environment.CurrentDirectory + "\\Multimedia.exe ^.frv");

            SetRegistryValue(Registry.ClassesRoot, ".frf", "IBook.Interactive");
            SetRegistryValue(Registry.ClassesRoot, "IBook.Interactive\\shell\\open\\command", "\"" + System.Environment.CurrentDirectory + "\\Multimedia.exe" + "\" \"%1\"");
            SetRegistryValue(Registry.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\Extensions\\frf", System.Environment.CurrentDirectory + "\\Multimedia.exe ^.frf");
            SetRegistryValue(Registry.LocalMachine, "Software\\Microsoft\\Windows\\CurrentVersion\\Extensions\\.frf", System.Environment.CurrentDirectory + "\\Multimedia.exe ^.frf");
            // Flush writes the changes to disk now instead of leaving the system to write them
            // lazily.
            Registry.ClassesRoot.Flush();
            Registry.LocalMachine.Flush();
            Registry.CurrentUser.Flush();

         }

        /// <summary>
        /// Same associations as ReassociateApps but without the HKLM Extensions entries.
        /// </summary>
        internal static void ReassociateAppsInHKCU()
        {
            SetRegistryValue(Registry.ClassesRoot, ".wlp", "IBook.IBookLightBook");
            SetRegistryValue(Registry.ClassesRoot, "IBook.IBookLightBook\\shell\\open\\command", "\"" + System.Environment.CurrentDirectory + "\\IBookLightViewer.exe" + "\" \"%1\"");
            SetRegistryValue(Registry.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\Extensions\\wlp", System.Environment.CurrentDirectory + "\\IBookLightViewer.exe ^.wlp");
           

            SetRegistryValue(Registry.ClassesRoot, ".fro", "IBook.Illustration");
            SetRegistryValue(Registry.ClassesRoot, "IBook.Illustration\\shell\\open\\command", "\"" + System.Environment.CurrentDirectory + "\\Multimedia.exe" + "\" \"%1\"");
            SetRegistryValue(Registry.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\Extensions\\fro", System.Environment.CurrentDirectory + "\\Multimedia.exe ^.fro");
           

            SetRegistryValue(Registry.ClassesRoot, ".frz", "IBook.Audio");
            SetRegistryValue(Registry.ClassesRoot, "IBook.Audio\\shell\\open\\command", "\"" + System.Environment.CurrentDirectory + "\\Multimedia.exe" + "\" \"%1\"");
            SetRegistryValue(Registry.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\Extensions\\frz", System.Environment.CurrentDirectory + "\\Multimedia.exe ^.frz");


            SetRegistryValue(Registry.ClassesRoot, ".frv", "IBook.Video");
            SetRegistryValue(Registry.ClassesRoot, "IBook.Video\\shell\\open\\command", "\"" + System.Environment.CurrentDirectory + "\\Multimedia.exe" + "\" \"%1\"");
            SetRegistryValue(Registry.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\Extensions\\frv", System.Environment.CurrentDirectory + "\\Multimedia.exe ^.frv");

            SetRegistryValue(Registry.ClassesRoot, ".frf", "IBook.Interactive");
            SetRegistryValue(Registry.ClassesRoot, "IBook.Interactive\\shell\\open\\command", "\"" + System.Environment.CurrentDirectory + "\\Multimedia.exe" + "\" \"%1\"");
            SetRegistryValue(Registry.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\Extensions\\frf", System.Environment.CurrentDirectory + "\\Multimedia.exe ^.frf");
            // Only the two hives written above are flushed.
            Registry.ClassesRoot.Flush();
            Registry.CurrentUser.Flush();

        }

        /// <summary>
        /// Sets the default value of subKeyPath under key, creating the key path when it does not
        /// exist. Access, IO, argument and disposed-key failures are swallowed so that one failed
        /// entry does not stop the rest; other exceptions still propagate.
        /// </summary>
        private static void SetRegistryValue(RegistryKey key, string subKeyPath, object value)
        {
            try
            {
                RegistryKey regkey=key.OpenSubKey(subKeyPath, true);
                if (regkey==null)
                {
                    // CreateSubKey builds every missing level of the path in one call. The new key
                    // is closed and reopened writable before the write.
                    key.CreateSubKey(subKeyPath).Close();
                    regkey = key.OpenSubKey(subKeyPath, true);

                }
                // A null name addresses the key's default value; a string is stored as REG_SZ.
                regkey.SetValue(null, value);
                regkey.Close();
            }
            catch(System.ObjectDisposedException)
            {

            }
            catch(System.Security.SecurityException)
            {

            }
            catch (System.ArgumentException)
            {

            }
            catch (System.IO.IOException)
            {

            }
            catch (System.UnauthorizedAccessException)
            {

            }
        }
        
        #endregion
    }
}
