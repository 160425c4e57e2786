/*
 * Writes exception reports, free-form error text and leveled application messages to the log file
 * named by Definitions.LogFileFullPath. Every entry point first checks
 * Definitions.errorLoggingLevel, where 0 turns all logging off, then formats its text and hands it
 * to AppendLogFile. That method prefixes a system-information header whenever it starts a file,
 * either because none exists or because the current one has reached LogFileMaxSize.
 */
using System;
using System.IO;

namespace DupInOut.Classes
{
    public class ErrorLogging
    {
        /// <summary>
        /// Used only for the total RAM figure in the file header.
        /// </summary>
        Functions functions = new Functions();
        FingerPrint fingerPrint = new FingerPrint();

        public void WriteToLogFile(Exception exception, string fileName, string methodName)
        {
            if (Data.Credentials.Definitions.errorLoggingLevel == 0) return;

            string message = exception.Message;
            string stackTrace = "StackTrace=";

            // Outside developer mode the entry keeps the "StackTrace=" label with nothing after
            // it.
            if (Data.Credentials.Definitions.IsDeveloperMode)
                stackTrace += exception.StackTrace;

            string log = "[Timestamp " + DateTime.Now.ToString(Data.Credentials.Definitions.DateTimeCulture) + "]" + Environment.NewLine +
                            "Error=" + message + Environment.NewLine +
                            "Module=" + fileName + Environment.NewLine +
                            "Method=" + methodName + Environment.NewLine +
												stackTrace + Environment.NewLine + Environment.NewLine;

            AppendLogFile(Data.Credentials.Definitions.LogFileFullPath, log);
        }

        public void WriteManualErrorToLogFile(string errorLog)
        {
            if (Data.Credentials.Definitions.errorLoggingLevel == 0) return;

            string log = "[Timestamp " + DateTime.Now.ToString(Data.Credentials.Definitions.DateTimeCulture) + "]" + Environment.NewLine + errorLog + Environment.NewLine + Environment.NewLine;
            AppendLogFile(Data.Credentials.Definitions.LogFileFullPath, log);
        }

        public void WriteApplicationLog(Enums.LoggingLevel loggingLevel, string log, Enums.LogType logType)
        {
            // Example: setting 2 with a Moderate message passes all checks and is written, while
            // an AboveModerate message returns here; any nonzero setting other than 1, 2 or 3
            // keeps every level except NoLogging.
            if (Data.Credentials.Definitions.errorLoggingLevel == 0 || loggingLevel == Enums.LoggingLevel.NoLogging) return;
            if (Data.Credentials.Definitions.errorLoggingLevel == 1 && loggingLevel != Enums.LoggingLevel.Basic) return; // Log basic only
            if (Data.Credentials.Definitions.errorLoggingLevel == 2 && loggingLevel == Enums.LoggingLevel.AboveModerate) return;
            if (Data.Credentials.Definitions.errorLoggingLevel == 2 && loggingLevel == Enums.LoggingLevel.Intense) return;
            if (Data.Credentials.Definitions.errorLoggingLevel == 3 && loggingLevel == Enums.LoggingLevel.Intense) return;

            string line;
            if (logType == Enums.LogType.NotApplicable)
                line = log; // No time stamps.
            else if (logType == Enums.LogType.Info)
                line = DateTime.Now.ToString(Data.Credentials.Definitions.DateTimeCulture) + "     [Info]     " + log;
            else if (logType == Enums.LogType.Warning)
                line = DateTime.Now.ToString(Data.Credentials.Definitions.DateTimeCulture) + "     [Warn]     " + log;
            else if (logType == Enums.LogType.Error)
                line = DateTime.Now.ToString(Data.Credentials.Definitions.DateTimeCulture) + "     [Error]     " + log;
            else
                line = DateTime.Now.ToString(Data.Credentials.Definitions.DateTimeCulture) + log; // log already formatted. Just append.

            AppendLogFile(Data.Credentials.Definitions.LogFileFullPath, line);
        }

        private void AppendLogFile(string file, string log)
        {
            if (File.Exists(file))
            {
                FileInfo info = new FileInfo(file);
                // Once the file reaches the size limit, a new name is generated and the path is
                // read again from Definitions, so the header and entry go to whatever path that
                // call leaves there.
                if (info.Length >= Data.Credentials.Definitions.LogFileMaxSize)
                {
                    Data.Credentials.Definitions.GenerateNewLogFileName(true);
                    // This constructor creates the file, or overwrites one already at that path,
                    // instead of appending.
                    using (StreamWriter writer = new StreamWriter(Data.Credentials.Definitions.LogFileFullPath))
                        writer.WriteLine(GetSystemConfigurations() + log);

                }
                else
                {
                    WriteLog(file, log);
                }
            }
            else 
            {
                // A missing file is created by File.AppendText, with the header written ahead of
                // the first entry.
                WriteLog(file, GetSystemConfigurations() + log);
            }
        }

        private void WriteLog(string file, string log)
        {
            using (StreamWriter writer = File.AppendText(file))
                writer.WriteLine(log);
        }

        private string GetSystemConfigurations()
        {
            // Environment.SystemPageSize reports the memory page size in bytes; the two screen
            // figures come from WPF SystemParameters in device-independent units.
            return "# Privacy Note: This file may contain paths to files & folders on your hard disk" + Environment.NewLine + Environment.NewLine +
                                "[DupInOut Duplicate Finder Error Log]" + Environment.NewLine + Environment.NewLine +
                                "AppVersion=" + Data.Credentials.Definitions.AppVersionReadable + Environment.NewLine +
                                "AppLang=" + Data.Settings.Settings.Default.Lang + Environment.NewLine +
                                "AppSkin=" + Data.Settings.Settings.Default.Skin + Environment.NewLine +
                                "IsBetaRelease=" + Data.Credentials.Definitions.IsBetaVersion.ToString() + Environment.NewLine +
                                "OSVersion=" + Environment.OSVersion.VersionString + Environment.NewLine +
                                "Is64BitOS=" + Environment.Is64BitOperatingSystem.ToString() + Environment.NewLine +
                                "OSLang=" + System.Globalization.CultureInfo.InstalledUICulture.EnglishName + Environment.NewLine +
                                "PhysicalMemory=" + functions.GetTotalRAM() + Environment.NewLine +
                                "ProcessorCount=" + Environment.ProcessorCount.ToString() + Environment.NewLine +
                                "SystemPageFileSize=" + Environment.SystemPageSize.ToString() + Environment.NewLine +
                                "PrimaryScreenWidthHeight=" + System.Windows.SystemParameters.PrimaryScreenWidth.ToString() + "x" + System.Windows.SystemParameters.PrimaryScreenHeight.ToString() + Environment.NewLine + Environment.NewLine + Environment.NewLine;

        }
    }
}
