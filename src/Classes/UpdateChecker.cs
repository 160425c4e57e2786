/*
 * Decides whether a newer release exists by reading an XML description from
 * Definitions.UpdateServer and comparing its four-part version with the application's own. Unless
 * the check is forced, it runs only when automatic checks are on and the configured number of days
 * has passed since the last check. On success it fills the static newVersion, updateSourceLink and
 * changelog fields for other code to read and returns true. Every other outcome, including any
 * exception, returns false and leaves those fields unchanged.
 */
using System;
using System.Xml;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;
using Settings = DupInOut.Data.Settings;

namespace DupInOut.Classes
{
    public class UpdateChecker
    {
        #region Global Declarations

        public static string changelog;
        public static string updateSourceLink;
        public static string newVersion;
        private ErrorLogging errorLogging = new ErrorLogging();
        private UIHelper uiHelper = new UIHelper();

        #endregion Global Declarations

        #region Version checking

        public bool CheckForUpdates(bool forceCheck = false)
        {
            try
            {
                int interval = Definitions.defaultUpdateCheckInterval;

                if (!forceCheck)
                {
                    if (Settings.Settings.Default.AutoUpdateCheck == false) { return false; }

                    interval = Settings.Settings.Default.UpdateCheckupInterval;

                    DateTime lastCheck = Settings.Settings.Default.LastUpdateChecked;

                    if ((DateTime.Now - lastCheck).TotalDays < interval) { return false; }
                }

                // The timestamp is stored before the download, so a failed or incomplete response
                // still counts as a check and delays the next automatic one.
                Settings.Settings.Default.LastUpdateChecked = DateTime.Now;

                // With no resolver, external DTDs and entities named in the response are not
                // fetched.
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.Load(Definitions.UpdateServer);

                XmlNodeList version = doc.GetElementsByTagName("version");
                XmlNodeList update_url = doc.GetElementsByTagName("update_url");
                XmlNodeList xmlChangelog = doc.GetElementsByTagName("changelog");
                XmlNodeList update_interval = doc.GetElementsByTagName("update_interval");

                // Each value comes from the first element with its tag. A missing tag makes the
                // index throw, and the catch turns that into false.
                string newestVersion = version[0].InnerText.Trim();
                string updateUrl = update_url[0].InnerText.Trim();
                string changesLog = xmlChangelog[0].InnerText.Trim();
                string serverInterval = update_interval[0].InnerText.Trim();

                if (string.IsNullOrEmpty(newestVersion) || string.IsNullOrEmpty(updateUrl) || string.IsNullOrEmpty(changesLog) || string.IsNullOrEmpty(serverInterval)) { return false; }

                // When the interval in use is below 15 days and the server sends anything other
                // than 0, the stored check interval is replaced by the server's value.
                if (interval < 15 && serverInterval != "0") { Settings.Settings.Default.UpdateCheckupInterval = int.Parse(serverInterval); }

                // The version must have at least four dot-separated integers; otherwise a parse or
                // index error sends the method to its catch and it returns false.
                int newMajorBuild = int.Parse(newestVersion.Split('.')[0]);
                int newMinorBuild = int.Parse(newestVersion.Split('.')[1]);
                int newRevisionID = int.Parse(newestVersion.Split('.')[2]);
                int newSubRevision = int.Parse(newestVersion.Split('.')[3]);

                if (newMajorBuild > Definitions.AppMajorBuild)
                {
                }
                else if (newMajorBuild == Definitions.AppMajorBuild && newMinorBuild > Definitions.AppMinorBuild)
                {
                }
                else if (newMajorBuild == Definitions.AppMajorBuild && newMinorBuild == Definitions.AppMinorBuild && newRevisionID > Definitions.AppRevisionID)
                {
                }
                else if (newMajorBuild == Definitions.AppMajorBuild && newMinorBuild == Definitions.AppMinorBuild && newRevisionID == Definitions.AppRevisionID && newSubRevision > Definitions.AppSubRevisionID)
                {
                }
                else
                {
                    return false;
                }

                newVersion = newestVersion;
                updateSourceLink = updateUrl;
                // #NewLine tokens in the server text become real line breaks.
                changelog = changesLog.Replace("#NewLine", Environment.NewLine);

                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion Version checking
    }
}
