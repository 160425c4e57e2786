/*
 * Holds the program's constants and the paths it works with as static fields. LoadPaths fills in
 * the path fields, which stay null until it runs. It adds a suffix to the version string, finds
 * the roaming application data folder, creates the log, settings and activity folders, and picks
 * the log file name. Log naming is shared by LoadPaths and GenerateNewLogFileName through the
 * private index and the values kept in Settings.Default, so numbering carries on across restarts
 * on the same day. The Downloads folder comes from a shell32 call, since Environment.SpecialFolder
 * has no entry for it.
 */
using System;
using System.Windows;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace DupInOut.Data.Credentials
{
	public static class Definitions
	{
        // App Version
        public static int AppMajorBuild = 1, AppMinorBuild = 1, AppRevisionID = 3, AppSubRevisionID = 7;
        public static string AppVersionBuildDate = "01/01/2025 00:00:00";
        public static string AppVersionReadable = AppMajorBuild + "." + AppMinorBuild + "." + AppRevisionID + "." + AppSubRevisionID;

        // Defaults
        public static bool IsDeveloperMode = false, IsBetaVersion = false;
        public static CultureInfo DateTimeCulture = CultureInfo.CurrentCulture;
        public static CultureInfo DateTimeCultureInvariantCulture = CultureInfo.InvariantCulture;

        /// <summary>
        /// The #x1, #x2, #x3 and #x4 tokens are placeholders in these URL templates and must be
        /// replaced with real values before a request is sent.
        /// </summary>
        public static string ActivationServer_IsKeyBlocked = "https://www.app-vendor.example/server/ver1.1.3.4/IsKeyBlocked.php?KEY=#x1";
        public static string ActivationServer_RegisterFingerprint = "https://www.app-vendor-server.example/server/1.1.3.4/RegisterMachine.php?PKEY=#x1&UID=#x2&VER=#x3&OS=#x4";
        public static string ActivationServer_VerifyLicense = "https://www.app-vendor-server.example/server/1.1.3.4/VerifyLicense.php?KEY=#x1&UID=#x2&OPTIONAL=#x3";
        public static string TrialLicKey = "000000000000000"; // 15 zeros
        public static string TrialLicData = "Y3ZuMWllcDNDQi95M3ljMlZGT3NLRVFGL3ZrdVVNeGRmTzRMNEk4T3UyMU9mSmlMakVvRVdpelRRR0NYTHYrSG9SN1h0Mkx3TWtFRElzazdhTkRWajJKSElXQTdTWjg4NlBram80bzBhdW5yL05UQjZGWk1nZWdUaEpDUXlybnpITGIyOXFZMXQvZ094S05xTWIrdU56QXVYdVM4di85Zk51aXZNUzhzVjBJR3ZTS3RTcjZveEZMbnk3d2k4QTFuU1dsSWFic0lwUEZIZktsL2tFZUo1alpnWWNCSFZtR2hhUDFXWXhjSHB4YWRkK2lSZE0xbzFLd013SUVFbng5eWVLSWR5OWk2OFhIYmcvaENRUGxHKzFTaFM2YWxPbUhzeXRaL2R2MUtMckNPajhSWHJDQ2tGNWhydGN3SGZLUlNUOGF1TGsxRmJ5Y1pwYy9ZVGpsUUh3PT0=";
        public static int minFingerprintCorrectnessIndex = 4;
        public static int TrialLimit = 90; // Days
        public static string UpdateServer = "https://www.app-vendor-server.example/server/1.1.2.2/UpdateInfo.xml";
        public static int defaultUpdateCheckInterval = 7; // Days
        public static string BuyLicenseLink = "https://www.app-vendor.example/buy";
        /// <summary>
        /// Same as BuyLicenseLink, but with an #x1 placeholder for the affiliate value.
        /// </summary>
        public static string BuyLicenseLink_Aff = "https://www.app-vendor.example/buy?AFFILIATE=#x1";
        public static string ChangelogPageLink = "https://www.app-vendor.example/changelog";
        public static string DwnldLangPacksPageLink = "https://www.app-vendor.example/translate/";
        public static string EULAPageLink = "https://www.app-vendor.example/eula/";
        public static string FeedbackPageLink = "https://www.app-vendor.example/product_feedback.html";
        public static string HelpTutorialsPageLink = "https://www.app-vendor.example/user-manual.pdf";
        public static string SupportEmail = "support@app-vendor.example";
        public static string SupportLink = "https://www.app-vendor.example/support";
        public static string UninstallHelpPageLink = "https://www.app-vendor.example/uninstall/";
        public static string AppWebsite = "https://www.app-vendor.example/";

        public static string activityFileExt = ".dat";
        public static string DefaultProfile_FileName = "DefaultSearchProfile.xml";

        public static string CompareFolder1DynamicReference = "{Folder1}";
        public static string CompareFolder2DynamicReference = "{Folder2}";

        public static string defaultLangFile = "English";
        public static string langFileExt = ".lng";

        public static string LangFiles_FolderName = "Languages";
        public static string Program_RegistryRoot = @"Software\DupInOut";

        public static string defaultSkinFile = "default";
        public static string skinFileExt = ".skin";

        public static string SkinFiles_FolderName = "Skins";
        public static string LogFileExt = ".log";
        /// <summary>
        /// Counter that forms the "partN" suffix of log file names. Each new name copies it into
        /// Settings.Default.LogFileIncrementalIndex, so LoadPaths can pick it up again on the same
        /// day.
        /// </summary>
        private static int logFileIncrementalIndex = 0;

        public static string FreeKeyPrefix = "GIVEXAWAYX";
        public static string[] forbiddenCountries = new string[] { "BDT", "PKR", "TRY" };
        public static string[] forbiddenMachineUIDsMD5Hashes = new string[] { "value1", "value2" }; // Banned MD5 Encoded Machine UIDs
        public static string[] forbiddenLicKeysMD5Hashes = new string[] { "6f03032d1d6f17e7946685912e8dc712", "85a82339e476d0e8cb7038d752295f34", "23ce22762e6aad32cdfd9e1d67e100a3" }; // Banned MD5 Encoded License Keys
        public static string ShellEx_Name = "Find duplicates using DupInOut";
        public static string TrialString = "TRIALX";

        public static int comboBoxHistoryLimit = 10;
        /// <summary>
        /// 20 * 1048576 = 20,971,520 bytes.
        /// </summary>
        public static int previewFileSizeLimit = 20 * 1048576; // 20 MB
        public static string[] unsupportedFileNameChars = new string[] { @"\", "/", ":", "*", "?", "\"", "<", ">", "|" }; // These have meaning at the system level
        public static string[] imageFileExtensions = new string[] { ".bmp", ".gif", ".jpeg", ".jpg", ".png", ".tif", ".tiff" }; // Image search and previews
        public static string[] audioFileExtensions = new string[] { ".aac", ".aif", ".aiff", ".ape", ".flac", ".m4a", ".mp3", ".ogg", ".opus", ".wav", ".wma" };
        public static string[] videoFileExtensions = new string[] { ".avi", ".m4v", ".mkv", ".mov", ".mp4", ".mpeg", ".mpg", ".wmv" };

        public static string AppBaseDir, AppDataDir, DocumentsFolderPath, DownloadsFolderPath;

        #region License Files/Paths

        public static string OfflineLicDataFileName;
        public static string TrialLicDataFile;
        public static string UpdateDownloadTarget_FullPath;
        public static string ActivityHistory_FolderName;
        public static string CompareSession_FullPath;
        public static string DupFinderSession_FullPath;
        public static string AppSearchProfileDir;
        public static string AutomatedSearchProfile_FullPath;
        #endregion

        #region Logging Setup

        public static string LogFilePath;
        public static string LogFileName;
        public static string LogFileFullPath;

        public static int errorLoggingLevel;
        public static int LogFileMaxSize;

        #endregion
  
        #region Native Pinvokes

        /// <summary>
        /// Windows KNOWNFOLDERID of the Downloads folder, passed to SHGetKnownFolderPath.
        /// </summary>
        private static readonly Guid FOLDERID_Downloads = new Guid("374DE290-123F-4565-9164-39C4925E467B");

        /// <summary>
        /// Returns an HRESULT, where 0 means success. On success, ppszPath points to a
        /// shell-allocated Unicode string that the caller must free with CoTaskMemFree.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern int SHGetKnownFolderPath(ref Guid rfid, uint dwFlags, IntPtr hToken, out IntPtr ppszPath);
        
        #endregion

        public static void LoadPaths()
        {
            if (IsBetaVersion) AppVersionReadable = AppVersionReadable + " (Beta Release, " + AppVersionBuildDate + ")";
            if (IsDeveloperMode) AppVersionReadable += " [Developer Mode]";

            AppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            LogFilePath = Path.Combine(AppDataDir, @"DupInOut\Logs");
            // CreateDirectory also creates any missing parent folders and does nothing if the
            // folder already exists, so this call creates the DupInOut folder under AppData as
            // well.
            Directory.CreateDirectory(LogFilePath);

            // Populate Logging Properties
            errorLoggingLevel = DupInOut.Data.Settings.Settings.Default.ErrorLoggingLevel;
            // A stored size of 0 is treated as unset and falls back to 10 * 1048576 = 10,485,760
            // bytes.
            LogFileMaxSize = DupInOut.Data.Settings.Settings.Default.LogFileMaxSize == 0 ? 10 * 1048576 : DupInOut.Data.Settings.Settings.Default.LogFileMaxSize;
            // Both sides use the yyyy-MM-dd format. If the last write was today, the saved index
            // is resumed. Otherwise today's date is stored and the index is incremented from the
            // field's starting value of 0, so a new day begins at part1.
            if (string.Equals(DupInOut.Data.Settings.Settings.Default.LogFileLastWriteDate, DateTime.Now.ToString("yyyy-MM-dd"), StringComparison.OrdinalIgnoreCase))
            {
                logFileIncrementalIndex = DupInOut.Data.Settings.Settings.Default.LogFileIncrementalIndex;
                // Passing false keeps the saved part number unless Settings.Default.IsRunning is
                // set. For example, a saved index of 2 gives part2 when IsRunning is false and
                // part3 when it is true.
                GenerateNewLogFileName(false);
            }
            else
            {
                DupInOut.Data.Settings.Settings.Default.LogFileLastWriteDate = DateTime.Now.ToString("yyyy-MM-dd");
                GenerateNewLogFileName();
            }
            
            // Populate License Files/Paths
            OfflineLicDataFileName = Path.Combine(AppDataDir, @"DupInOut\Settings", "OFFLD.dat");
            // GetDirectoryName returns the Settings folder. Creating it here is what lets
            // LastSearchProfile.xml, DUPSESSION.dat and COMPSESSION.dat, which share that folder,
            // be written later.
            Directory.CreateDirectory(Path.GetDirectoryName(OfflineLicDataFileName));
            ActivityHistory_FolderName = Path.Combine(AppDataDir, @"DupInOut\Activity");
            // Search profiles default to the user's Documents folder, the same path that
            // DocumentsFolderPath gets below.
            AppSearchProfileDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Directory.CreateDirectory(ActivityHistory_FolderName);
            UpdateDownloadTarget_FullPath = Path.Combine(Path.GetTempPath(), "DupInOut_Update.exe");
            DocumentsFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Holds an empty string if the shell call fails.
            DownloadsFolderPath = GetKnownFolderPath(FOLDERID_Downloads);
            AutomatedSearchProfile_FullPath = Path.Combine(AppDataDir, @"DupInOut\Settings", "LastSearchProfile.xml");
            DupFinderSession_FullPath = Path.Combine(AppDataDir, @"DupInOut\Settings", "DUPSESSION.dat");
            CompareSession_FullPath = Path.Combine(AppDataDir, @"DupInOut\Settings", "COMPSESSION.dat");
            // AppBaseDir must be set before the next line, because the trial data file sits beside
            // the executable rather than under AppData.
            AppBaseDir = AppDomain.CurrentDomain.BaseDirectory;
            TrialLicDataFile = Path.Combine(AppBaseDir, "TRIAL.dat");
        }

        /// <summary>
        /// Sets the full log path, the log file name and the saved index together. With the default
        /// true the part number always advances. With false it advances only while
        /// Settings.Default.IsRunning is set, as LoadPaths relies on.
        /// </summary>
        public static void GenerateNewLogFileName(bool increment = true)
        {
            if (increment) logFileIncrementalIndex++;
            else if (DupInOut.Data.Settings.Settings.Default.IsRunning) logFileIncrementalIndex++;

            // The assignment inside the call sets LogFileFullPath, and the file name is then taken
            // from it, for example "dio_<yyyy-MM-dd>_part3.log" under the Logs folder.
            LogFileName = Path.GetFileName(LogFileFullPath = Path.Combine(LogFilePath, string.Format("dio_{0}_part{1}{2}", DateTime.Now.ToString("yyyy-MM-dd"), logFileIncrementalIndex, LogFileExt)));
            // Written back so the next LoadPaths on the same day resumes from this number.
            DupInOut.Data.Settings.Settings.Default.LogFileIncrementalIndex = logFileIncrementalIndex;
        }

        /// <summary>
        /// Resolves a known folder for the current user, since flags 0 and a null token request the
        /// default path. Returns an empty string instead of throwing when the call fails.
        /// </summary>
        private static string GetKnownFolderPath(Guid folderId)
        {
            IntPtr pPath;
            if (SHGetKnownFolderPath(ref folderId, 0, IntPtr.Zero, out pPath) == 0)
            {
                string path = Marshal.PtrToStringUni(pPath);
                // The shell allocates this buffer with CoTaskMemAlloc, so it is freed once the
                // string has been copied into managed memory. It is freed only on success, when a
                // buffer was actually returned.
                Marshal.FreeCoTaskMem(pPath);
                return path;
            }
            return string.Empty;
        }
    }
}
