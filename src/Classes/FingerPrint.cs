/*
 * Runs a WMI query over root\CIMV2 for the class named by key and returns one property as text.
 * The value comes from the last returned instance whose property is not null; the result is an
 * empty string when none has it or when the query throws.
 */
using System;

namespace DupInOut.Classes
{
    public class FingerPrint
    {
        public string GetHardwareInfo(string key, string name)
        {
            try
            {
                using (System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM " + key))
                {
                    string strValue = string.Empty;
                    // Later instances overwrite earlier ones, so with several matches only the
                    // last non-null value survives.
                    foreach (System.Management.ManagementObject queryObj in searcher.Get())
                    {
                        if (queryObj != null)
                        {
                            // A property name the class lacks makes the indexer throw
                            // ManagementException, which the catch turns into an empty string.
                            if (queryObj[name] != null)
                                strValue = queryObj[name].ToString();
                        }
                    }
                    return strValue;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
