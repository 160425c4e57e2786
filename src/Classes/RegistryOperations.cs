/*
 * Reads and writes string values under the current user's registry hive and adds or removes a
 * per-user Explorer folder context-menu command.
 */
using static DupInOut.MainWindow;
using Microsoft.Win32;
using DupInOut.Data.Credentials;

namespace DupInOut.Classes
{
    public class RegistryOperations
    {
        public bool WriteToRegistry(string registryPath, string keyName, string value)
        {
            try
            {
                // CreateSubKey opens the key or creates the whole path; any failure, such as
                // denied access, makes the method return false.
                RegistryKey key = Registry.CurrentUser.CreateSubKey(registryPath);
                key.SetValue(keyName, value);
                key.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Adds or removes the Explorer context-menu entry of folders that starts the program with
        /// the folder as its argument.
        /// </summary>
        public bool RegisterShellEntry(bool register)
        {
            // A per-user key under Classes applies to this user only and needs no administrator
            // rights.
            string shellKeyPath = @"Software\Classes\Directory\shell\" + Definitions.ShellEx_Name;

            try
            {
                if (!register)
                {
                    // False means a missing key is not an error, so unregistering twice still
                    // returns true.
                    Registry.CurrentUser.DeleteSubKeyTree(shellKeyPath, false);
                    return true;
                }

                using (RegistryKey shellKey = Registry.CurrentUser.CreateSubKey(shellKeyPath))
                using (RegistryKey commandKey = shellKey.CreateSubKey("command"))
                {
                    // An empty value name sets the key's default value, which Explorer shows as
                    // the menu text.
                    shellKey.SetValue(string.Empty, Definitions.ShellEx_Name);
                    // Both the program path and %1 are quoted so paths with spaces stay one
                    // argument each; Explorer puts the clicked folder's path in place of %1.
                    commandKey.SetValue(string.Empty, "\"" + System.Reflection.Assembly.GetEntryAssembly().Location + "\" \"%1\"");
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public string LoadFromRegistry(string registryPath, string keyName)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath);
                if (key == null)
                    return string.Empty;

                // A missing value gives the empty default; a value that is not a string fails the
                // cast and the catch returns empty.
                string value = (string)key.GetValue(keyName, string.Empty);
                key.Close();
                return value;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
