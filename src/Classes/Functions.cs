/*
 * General helpers the windows, the licence code and the scan share: product key formatting,
 * checksums, date and path tests, the activation server request, e-mail and memory details.
 * ErrorLogging holds an instance of this class, so this class keeps no ErrorLogging field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;

namespace DupInOut.Classes
{
    public class Functions
    {
        #region Global Declarations

        private static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// Names of the Recycle Bin folders that the Windows versions keep on each drive.
        /// </summary>
        private static readonly string[] recycleBinFolderNames = { "$Recycle.Bin", "RECYCLER", "RECYCLED" };

        #endregion Global Declarations

        #region License Helpers

        /// <summary>
        /// Writes a key in groups of five characters joined by dashes, so a 15-character key reads
        /// XXXXX-XXXXX-XXXXX. Dashes already in the key are dropped first.
        /// </summary>
        public string AddDashesToProductKey(string key)
        {
            if (string.IsNullOrEmpty(key)) { return string.Empty; }

            string plainKey = key.Replace("-", string.Empty);
            List<string> groups = new List<string>();

            for (int i = 0; i < plainKey.Length; i += 5)
            {
                groups.Add(plainKey.Substring(i, Math.Min(5, plainKey.Length - i)));
            }

            return string.Join("-", groups);
        }

        /// <summary>
        /// SHA-256 digest of the text as lowercase hex; null counts as empty text.
        /// </summary>
        public string GetChecksum(string input)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                return ToHex(sha256.ComputeHash(Encoding.UTF8.GetBytes(input ?? string.Empty)));
            }
        }

        /// <summary>
        /// MD5 digest of the text as lowercase hex, the form of Definitions' forbidden lists.
        /// </summary>
        public string GenerateMD5Hash(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? string.Empty)));
            }
        }

        private static string ToHex(byte[] bytes)
        {
            StringBuilder hex = new StringBuilder(bytes.Length * 2);

            foreach (byte b in bytes) { hex.Append(b.ToString("x2")); }

            return hex.ToString();
        }

        public bool IsValidDate(string date, CultureInfo culture)
        {
            DateTime parsedDate;
            return DateTime.TryParse(date, culture, DateTimeStyles.None, out parsedDate);
        }

        /// <summary>
        /// Returns the body of a successful GET, or an empty string when the server cannot be
        /// reached or answers with an error status.
        /// </summary>
        public string HttpClientRequest(string url)
        {
            try
            {
                using (HttpResponseMessage response = httpClient.GetAsync(url).GetAwaiter().GetResult())
                {
                    if (!response.IsSuccessStatusCode) { return string.Empty; }

                    return response.Content.ReadAsStringAsync().GetAwaiter().GetResult().Trim();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        public string ConvertListOfStringToString(List<string> list)
        {
            if (list == null) { return string.Empty; }

            return string.Join(",", list);
        }

        #endregion License Helpers

        #region Text And Path Helpers

        /// <summary>
        /// True when fullPath lies in directory or in any folder below it, ignoring case.
        /// </summary>
        public bool IsBelowDirectory(string fullPath, string directory, string separator)
        {
            if (string.IsNullOrEmpty(fullPath) || string.IsNullOrEmpty(directory)) { return false; }

            string parent = directory.EndsWith(separator) ? directory : directory + separator;

            return fullPath.StartsWith(parent, StringComparison.OrdinalIgnoreCase);
        }

        public bool Contains(string source, string value, StringComparison comparison)
        {
            if (source == null || value == null) { return false; }

            return source.IndexOf(value, comparison) >= 0;
        }

        /// <summary>
        /// Joins the paths a folder picker returned; a cancelled picker gives null and so an empty
        /// string.
        /// </summary>
        public string ConvertStringArrayToString(string[] paths)
        {
            if (paths == null) { return string.Empty; }

            return string.Join(",", paths);
        }

        public bool UnsupportedCharsFoundInFileName(string fileName)
        {
            return Definitions.unsupportedFileNameChars.Any(c => fileName.Contains(c));
        }

        #endregion Text And Path Helpers

        #region File Helpers

        /// <summary>
        /// Deletes the file and waits until it is gone, at most timeoutMilliseconds.
        /// </summary>
        public void AwaitFileDeletion(string filePath, int timeoutMilliseconds)
        {
            File.Delete(filePath);

            Stopwatch stopwatch = Stopwatch.StartNew();

            while (File.Exists(filePath) && stopwatch.ElapsedMilliseconds < timeoutMilliseconds)
            {
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// The name of a shortcut or hard link from a Shortcuts pattern ({FileName},
        /// {FileNameNoExtension}), ending in the given extension: "{FileNameNoExtension} - Shortcut"
        /// and ".lnk" give "Document1 - Shortcut.lnk" for Document1.docx.
        /// </summary>
        public static string GetLinkFileName(string pattern, string fileName, string extension)
        {
            string linkName = pattern.Replace("{FileNameNoExtension}", Path.GetFileNameWithoutExtension(fileName)).Replace("{FileName}", fileName);

            return linkName.EndsWith(extension, StringComparison.OrdinalIgnoreCase) ? linkName : linkName + extension;
        }

        /// <summary>
        /// Writes a .lnk shortcut to targetPath through the Windows Script Host.
        /// </summary>
        public static void CreateShortcut(string shortcutPath, string targetPath)
        {
            dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell"));
            dynamic shortcut = shell.CreateShortcut(shortcutPath);
            shortcut.TargetPath = targetPath;
            shortcut.WorkingDirectory = Path.GetDirectoryName(targetPath);
            shortcut.Save();
        }

        /// <summary>
        /// Makes linkPath a second name of the existing file; both must lie on one NTFS volume.
        /// </summary>
        public static void CreateHardLink(string linkPath, string existingPath)
        {
            if (!CreateHardLink(linkPath, existingPath, IntPtr.Zero)) { throw new System.ComponentModel.Win32Exception(); }
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CreateHardLink(string lpFileName, string lpExistingFileName, IntPtr lpSecurityAttributes);

        /// <summary>
        /// Throws unless the file carries an Authenticode signature that Windows trusts and that
        /// matches its content.
        /// </summary>
        public static void VerifyFileSignature(string fullPath)
        {
            WinTrustFileInfo fileInfo = new WinTrustFileInfo { cbStruct = Marshal.SizeOf(typeof(WinTrustFileInfo)), pcwszFilePath = fullPath };
            IntPtr fileInfoPointer = Marshal.AllocHGlobal(fileInfo.cbStruct);
            Marshal.StructureToPtr(fileInfo, fileInfoPointer, false);

            try
            {
                // No UI (2), the file given by its path (1)
                WinTrustData trustData = new WinTrustData { cbStruct = Marshal.SizeOf(typeof(WinTrustData)), dwUIChoice = 2, dwUnionChoice = 1, pFile = fileInfoPointer };
                int result = WinVerifyTrust(IntPtr.Zero, new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE"), ref trustData); // WINTRUST_ACTION_GENERIC_VERIFY_V2

                if (result != 0) { throw new System.ComponentModel.Win32Exception(result); }
            }
            finally
            {
                Marshal.DestroyStructure(fileInfoPointer, typeof(WinTrustFileInfo));
                Marshal.FreeHGlobal(fileInfoPointer);
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WinTrustFileInfo
        {
            public int cbStruct;
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustData
        {
            public int cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public int dwUIChoice;
            public int fdwRevocationChecks;
            public int dwUnionChoice;
            public IntPtr pFile;
            public int dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public int dwProvFlags;
            public int dwUIContext;
            public IntPtr pSignatureSettings;
        }

        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, ref WinTrustData pWVTData);

        /// <summary>
        /// Deletes the files of the folder that match the pattern and were last written more than
        /// the given number of days ago. A file in use is passed over.
        /// </summary>
        public static void DeleteOldFiles(string folder, string searchPattern, int days)
        {
            if (!Directory.Exists(folder)) { return; }

            foreach (FileInfo file in new DirectoryInfo(folder).GetFiles(searchPattern).Where(x => x.LastWriteTime < DateTime.Now.AddDays(-days)))
            {
                try
                {
                    file.Delete();
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }

        #endregion File Helpers

        #region Scan Helpers

        /// <summary>
        /// Every file in the folders that the scan options and the file-type filters let through,
        /// each path once even where the folders overlap. A folder the user added is taken even
        /// where an ignore rule would skip it while OverrideIgnore is on; folders that cannot be
        /// read are passed over.
        /// </summary>
        public static List<FileInfo> CollectFiles(IEnumerable<string> folders, ICollection<string> includedExtensions, ICollection<string> excludedExtensions, CancellationToken cancellationToken)
        {
            List<FileInfo> files = new List<FileInfo>();
            HashSet<string> collectedPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (string folder in folders)
            {
                DirectoryInfo rootFolder = new DirectoryInfo(folder);

                if (!rootFolder.Exists || (!Settings.Default.OverrideIgnore && IsIgnoredFolder(rootFolder))) { continue; }

                CollectFolderFiles(rootFolder, files, collectedPaths, includedExtensions, excludedExtensions, cancellationToken);
            }

            return files;
        }

        private static void CollectFolderFiles(DirectoryInfo folder, List<FileInfo> files, HashSet<string> collectedPaths, ICollection<string> includedExtensions, ICollection<string> excludedExtensions, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            try
            {
                foreach (FileInfo file in folder.EnumerateFiles())
                {
                    if (!IsIgnoredFile(file) && !IsFilteredOut(file.Extension, includedExtensions, excludedExtensions) && collectedPaths.Add(file.FullName)) { files.Add(file); }
                }

                if (Settings.Default.IgnoreSubFolders) { return; }

                // Junctions and symbolic links are not followed, so a link to a parent cannot loop
                foreach (DirectoryInfo subFolder in folder.EnumerateDirectories())
                {
                    if ((subFolder.Attributes & FileAttributes.ReparsePoint) == 0 && !IsIgnoredFolder(subFolder))
                    {
                        CollectFolderFiles(subFolder, files, collectedPaths, includedExtensions, excludedExtensions, cancellationToken);
                    }
                }
            }
            catch (UnauthorizedAccessException) { }
            catch (IOException) { }
        }

        /// <summary>
        /// A drive root reads as hidden and system, so those two rules pass it.
        /// </summary>
        public static bool IsIgnoredFolder(DirectoryInfo folder)
        {
            if (folder.Parent != null && IsHiddenOrSystem(folder.Attributes)) { return true; }

            return Settings.Default.IgnoreRecycleBinContents && recycleBinFolderNames.Contains(folder.Name, StringComparer.OrdinalIgnoreCase);
        }

        public static bool IsIgnoredFile(FileInfo file)
        {
            if (IsHiddenOrSystem(file.Attributes)) { return true; }

            return Settings.Default.IgnoreZeroSizedFiles && file.Length == 0;
        }

        private static bool IsHiddenOrSystem(FileAttributes attributes)
        {
            return (Settings.Default.IgnoreHiddenFiles && (attributes & FileAttributes.Hidden) != 0) || (Settings.Default.IgnoreSystemFiles && (attributes & FileAttributes.System) != 0);
        }

        /// <summary>
        /// The extensions of a filter, written with or without dot or star and separated by commas,
        /// semicolons or spaces, as ".ext" in lower case.
        /// </summary>
        public static List<string> ParseExtensions(string extensions)
        {
            return extensions.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => "." + x.Trim().TrimStart('*').TrimStart('.').ToLowerInvariant())
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// A file is left out when an Exclude filter names its extension, or when Include filters
        /// exist and none names it.
        /// </summary>
        public static bool IsFilteredOut(string extension, ICollection<string> includedExtensions, ICollection<string> excludedExtensions)
        {
            string fileExtension = extension.ToLowerInvariant();

            return excludedExtensions.Contains(fileExtension) || (includedExtensions.Count > 0 && !includedExtensions.Contains(fileExtension));
        }

        /// <summary>
        /// MD5 digest of the file's content as lowercase hex.
        /// </summary>
        public static string GetFileHash(string fullPath)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1048576))
            {
                return ToHex(md5.ComputeHash(stream));
            }
        }

        /// <summary>
        /// True when both files hold the same bytes.
        /// </summary>
        public static bool FilesAreEqual(string fullPath1, string fullPath2)
        {
            using (FileStream stream1 = new FileStream(fullPath1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (FileStream stream2 = new FileStream(fullPath2, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (stream1.Length != stream2.Length) { return false; }

                byte[] buffer1 = new byte[65536];
                byte[] buffer2 = new byte[65536];
                int read1;

                while ((read1 = stream1.Read(buffer1, 0, buffer1.Length)) > 0)
                {
                    int read2 = 0;
                    while (read2 < read1)
                    {
                        int read = stream2.Read(buffer2, read2, read1 - read2);
                        if (read == 0) { return false; }
                        read2 += read;
                    }

                    for (int i = 0; i < read1; i++)
                    {
                        if (buffer1[i] != buffer2[i]) { return false; }
                    }
                }

                return stream2.ReadByte() == -1;
            }
        }

        /// <summary>
        /// A size as people read it, in the largest unit of Enums.FileSize that keeps it at 1 or
        /// more: 1536 gives "1.5 KB".
        /// </summary>
        public static string FormatFileSize(long sizeInBytes)
        {
            double size = sizeInBytes;
            Enums.FileSize unit = Enums.FileSize.Bytes;

            while (size >= 1024 && unit < Enums.FileSize.TB)
            {
                size /= 1024;
                unit++;
            }

            return string.Format("{0:0.##} {1}", size, unit == Enums.FileSize.Bytes ? "bytes" : unit.ToString());
        }

        /// <summary>
        /// The group key of a music file: its artist and title, ignoring case. Without both tags
        /// the file is skipped (null), or keyed by its name without extension when
        /// MusicTagsMissingActionIndex is 1 (compare by file name).
        /// </summary>
        public static string GetMusicGroupKey(string artist, string title, string fileName, int musicTagsMissingActionIndex)
        {
            if (!string.IsNullOrWhiteSpace(artist) && !string.IsNullOrWhiteSpace(title))
            {
                return (artist.Trim() + " - " + title.Trim()).ToLowerInvariant();
            }

            return musicTagsMissingActionIndex == 1 ? Path.GetFileNameWithoutExtension(fileName).ToLowerInvariant() : null;
        }

        /// <summary>
        /// A 64-bit perceptual hash of an image shrunk to 8 x 8 grey values: a bit is set where a
        /// value lies above their average.
        /// </summary>
        public static ulong GetAverageHash(byte[] grayValues)
        {
            double average = grayValues.Average(x => (double)x);
            ulong hash = 0;

            for (int i = 0; i < grayValues.Length; i++)
            {
                if (grayValues[i] > average) { hash |= 1UL << i; }
            }

            return hash;
        }

        /// <summary>
        /// Two images look alike when their hashes differ in few bits: at most 2 for Level1, 6 for
        /// Level2 and 12 for Level3.
        /// </summary>
        public static bool IsImageAlike(ulong imageHash1, ulong imageHash2, Enums.ImageSimilarityThreshold threshold)
        {
            int[] maxDifferingBits = { 2, 6, 12 };
            ulong differingBits = imageHash1 ^ imageHash2;
            int count = 0;

            for (; differingBits != 0; differingBits &= differingBits - 1) { count++; }

            return count <= maxDifferingBits[(int)threshold];
        }

        #endregion Scan Helpers

        #region Folder Compare Helpers

        /// <summary>
        /// The files of a folder keyed by their path relative to it, ignoring case: the top level
        /// only, or with the subfolders. Folders that cannot be read are passed over.
        /// </summary>
        public static Dictionary<string, FileInfo> GetFilesByRelativePath(string folder, Enums.FolderCompareDepth depth)
        {
            DirectoryInfo rootFolder = new DirectoryInfo(folder);
            Dictionary<string, FileInfo> files = new Dictionary<string, FileInfo>(StringComparer.OrdinalIgnoreCase);

            AddFilesByRelativePath(rootFolder, rootFolder.FullName.Length, depth, files);

            return files;
        }

        private static void AddFilesByRelativePath(DirectoryInfo folder, int rootLength, Enums.FolderCompareDepth depth, Dictionary<string, FileInfo> files)
        {
            try
            {
                foreach (FileInfo file in folder.EnumerateFiles())
                {
                    files[file.FullName.Substring(rootLength).TrimStart(Path.DirectorySeparatorChar)] = file;
                }

                if (depth == Enums.FolderCompareDepth.Toplevel) { return; }

                foreach (DirectoryInfo subFolder in folder.EnumerateDirectories().Where(x => (x.Attributes & FileAttributes.ReparsePoint) == 0))
                {
                    AddFilesByRelativePath(subFolder, rootLength, depth, files);
                }
            }
            catch (UnauthorizedAccessException) { }
            catch (IOException) { }
        }

        /// <summary>
        /// Whether two files of the same relative path are identical: by size and last write time,
        /// or by size and content. A file that cannot be read counts as different.
        /// </summary>
        public static bool AreIdenticalFiles(FileInfo file1, FileInfo file2, Enums.FolderCompareCriteria criteria)
        {
            if (file1.Length != file2.Length) { return false; }

            if (criteria == Enums.FolderCompareCriteria.NameSizeDate) { return file1.LastWriteTimeUtc == file2.LastWriteTimeUtc; }

            try
            {
                return FilesAreEqual(file1.FullName, file2.FullName);
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes lists as CSV (a title line, then one quoted line a row) or as an HTML page (a
        /// heading and a table a list).
        /// </summary>
        public static string ComposeListExport(Enums.ListExportFormat format, string[] columnTitles, IEnumerable<KeyValuePair<string, List<string[]>>> lists)
        {
            StringBuilder export = new StringBuilder();

            if (format == Enums.ListExportFormat.HTML) { export.AppendLine("<!DOCTYPE html><html><head><meta charset=\"utf-8\"></head><body>"); }

            foreach (KeyValuePair<string, List<string[]>> list in lists)
            {
                if (format == Enums.ListExportFormat.CSV)
                {
                    export.AppendLine(ToCsvLine(new[] { list.Key }));
                    export.AppendLine(ToCsvLine(columnTitles));
                    list.Value.ForEach(x => export.AppendLine(ToCsvLine(x)));
                    export.AppendLine();
                }
                else
                {
                    export.AppendLine("<h2>" + WebUtility.HtmlEncode(list.Key) + "</h2><table border=\"1\">");
                    export.AppendLine("<tr><th>" + string.Join("</th><th>", columnTitles.Select(WebUtility.HtmlEncode)) + "</th></tr>");
                    list.Value.ForEach(x => export.AppendLine("<tr><td>" + string.Join("</td><td>", x.Select(WebUtility.HtmlEncode)) + "</td></tr>"));
                    export.AppendLine("</table>");
                }
            }

            if (format == Enums.ListExportFormat.HTML) { export.AppendLine("</body></html>"); }

            return export.ToString();
        }

        private static string ToCsvLine(IEnumerable<string> cells)
        {
            return string.Join(",", cells.Select(x => "\"" + (x ?? string.Empty).Replace("\"", "\"\"") + "\""));
        }

        #endregion Folder Compare Helpers

        #region System Helpers

        /// <summary>
        /// Opens a new message in the default mail client.
        /// </summary>
        public void ComposeEmail(string to, string subject, string body)
        {
            try
            {
                Process.Start("mailto:" + to + "?subject=" + Uri.EscapeDataString(subject ?? string.Empty) + "&body=" + Uri.EscapeDataString(body ?? string.Empty));
            }
            catch (Exception ex)
            {
                new ErrorLogging().WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Physical memory in MB as the system reports it, or "Unknown".
        /// </summary>
        public string GetTotalRAM()
        {
            long totalBytes;

            if (long.TryParse(new FingerPrint().GetHardwareInfo("Win32_ComputerSystem", "TotalPhysicalMemory"), out totalBytes))
            {
                return (totalBytes / 1048576).ToString("n0") + " MB";
            }

            return "Unknown";
        }

        #endregion System Helpers
    }
}
