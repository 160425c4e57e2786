using static DupInOut.MainWindow;
using Microsoft.Win32;

namespace DupInOut.Classes
{
    public class RegistryOperations
    {
        public bool WriteToRegistry(string registryPath, string keyName, string value)
        {
            try
            {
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

        public string LoadFromRegistry(string registryPath, string keyName)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath);
                if (key == null)
                    return string.Empty;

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
