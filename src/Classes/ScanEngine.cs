using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DupInOut.Data.Settings;
using static DupInOut.Classes.Functions;
using static DupInOut.MainWindow;

namespace DupInOut.Classes
{
    public static class ScanEngine
    {
        #region General
        // DupInOut
        public static List<FilesList_Complete> duplicatesList = new List<FilesList_Complete>();
        public static List<FilesList_Complete> excludedDuplicatesList = new List<FilesList_Complete>();
        public static List<AdvancedDuplicatesReportList> advancedDuplicatesReportList = new List<AdvancedDuplicatesReportList>();

        #endregion

        #region Duplicates Scan

        /// <summary>
        /// Finds the duplicates among the files of the folders by FileCompareAlgo_ComboIndex: 0 same
        /// size, 1 same size and same content hash, 2 same size and equal bytes. Hash holds the
        /// group key. The result replaces the duplicates list and empties the excluded list. Runs
        /// off the UI thread; throws OperationCanceledException when cancelled.
        /// </summary>
        public static void FindDuplicates(IEnumerable<string> folders, CancellationToken cancellationToken, Action<string> reportProgress)
        {
            List<FileInfo> files = CollectFiles(folders, cancellationToken);
            reportProgress(Dictionary.Default.ScanCollectingFiles_Label.Replace("#x1", files.Count.ToString("n0")));

            List<List<FileInfo>> sizeGroups = files.GroupBy(x => x.Length).Where(g => g.Count() > 1).OrderByDescending(g => g.Key).Select(g => g.ToList()).ToList();
            int totalFiles = sizeGroups.Sum(g => g.Count), comparedFiles = 0;
            int compareMethod = Settings.Default.FileCompareAlgo_ComboIndex;
            List<FilesList_Complete> duplicates = new List<FilesList_Complete>();

            foreach (List<FileInfo> sizeGroup in sizeGroups)
            {
                reportProgress(Dictionary.Default.ScanComparingFiles_Label.Replace("#x1", comparedFiles.ToString("n0")).Replace("#x2", totalFiles.ToString("n0")));

                foreach (KeyValuePair<string, List<FileInfo>> group in GroupSameSizeFiles(sizeGroup, compareMethod, cancellationToken))
                {
                    if (group.Value.Count > 1) { duplicates.AddRange(group.Value.Select(x => NewFilesListItem(x, group.Key))); }
                }

                comparedFiles += sizeGroup.Count;
            }

            duplicatesList = duplicates;
            excludedDuplicatesList.Clear();
            FillAdvancedDuplicatesReport();
        }

        /// <summary>
        /// Splits files of one size into groups of equal files, keyed by the group's Hash. A file
        /// that cannot be read is left out.
        /// </summary>
        private static Dictionary<string, List<FileInfo>> GroupSameSizeFiles(List<FileInfo> sizeGroup, int compareMethod, CancellationToken cancellationToken)
        {
            Dictionary<string, List<FileInfo>> groups = new Dictionary<string, List<FileInfo>>();
            string sizeKey = sizeGroup[0].Length.ToString();

            if (compareMethod == 0)
            {
                groups.Add(sizeKey, sizeGroup);
                return groups;
            }

            foreach (FileInfo file in sizeGroup)
            {
                cancellationToken.ThrowIfCancellationRequested();

                try
                {
                    string key = compareMethod == 1
                        ? GetFileHash(file.FullName)
                        : groups.Where(g => FilesAreEqual(g.Value[0].FullName, file.FullName)).Select(g => g.Key).FirstOrDefault() ?? sizeKey + "-" + (groups.Count + 1);

                    if (!groups.ContainsKey(key)) { groups.Add(key, new List<FileInfo>()); }
                    groups[key].Add(file);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }

            return groups;
        }

        private static FilesList_Complete NewFilesListItem(FileInfo file, string hash)
        {
            return new FilesList_Complete
            {
                FullPath = file.FullName,
                FileName = file.Name,
                FileNameWithoutExt = Path.GetFileNameWithoutExtension(file.Name),
                FilePath = file.DirectoryName,
                Extension = file.Extension,
                Drive = Path.GetPathRoot(file.FullName),
                SizeInBytes = file.Length,
                SizeReadable = FormatFileSize(file.Length),
                Hash = hash,
                CreationTime = file.CreationTime,
                LastWriteTime = file.LastWriteTime
            };
        }

        /// <summary>
        /// Each folder of the duplicates list and how many of its files lie in it.
        /// </summary>
        public static void FillAdvancedDuplicatesReport()
        {
            advancedDuplicatesReportList = duplicatesList.GroupBy(x => x.FilePath, StringComparer.OrdinalIgnoreCase)
                .Select(g => new AdvancedDuplicatesReportList { Folder = g.Key, DuplicatesCount = g.Count() })
                .OrderByDescending(x => x.DuplicatesCount)
                .ToList();
        }

        #endregion

        #region Folder Compare
        // FolderCompare
        public static List<FilesList_Complete> identicalFiles_FolderCompare = new List<FilesList_Complete>();
        public static List<FilesList_Complete> differentFiles_FolderCompare = new List<FilesList_Complete>();
        public static List<FilesList_Complete> folder1AdditionalFiles_FolderCompare = new List<FilesList_Complete>();
        public static List<FilesList_Complete> folder2AdditionalFiles_FolderCompare = new List<FilesList_Complete>();
        public static List<FilesList_Complete> folderCompareActionList = new List<FilesList_Complete>();
        public static List<FilesList_Complete> folderCompareNoActionList = new List<FilesList_Complete>();

        /// <summary>
        /// Pairs the files of the two folders by their relative path: identical and different
        /// pairs (a row for each file, the pair sharing GroupIndex), and the files found in one
        /// folder only.
        /// </summary>
        public static void CompareFolders(string folder1, string folder2, Enums.FolderCompareCriteria criteria, Enums.FolderCompareDepth depth)
        {
            Dictionary<string, FileInfo> folder1Files = GetFilesByRelativePath(folder1, depth);
            Dictionary<string, FileInfo> folder2Files = GetFilesByRelativePath(folder2, depth);
            int pairIndex = 0;

            identicalFiles_FolderCompare.Clear();
            differentFiles_FolderCompare.Clear();
            folder1AdditionalFiles_FolderCompare = folder1Files.Where(x => !folder2Files.ContainsKey(x.Key)).OrderBy(x => x.Key).Select(x => NewFolderCompareItem(x.Value, x.Key, 0)).ToList();
            folder2AdditionalFiles_FolderCompare = folder2Files.Where(x => !folder1Files.ContainsKey(x.Key)).OrderBy(x => x.Key).Select(x => NewFolderCompareItem(x.Value, x.Key, 0)).ToList();

            foreach (KeyValuePair<string, FileInfo> folder1File in folder1Files.Where(x => folder2Files.ContainsKey(x.Key)).OrderBy(x => x.Key))
            {
                FileInfo folder2File = folder2Files[folder1File.Key];
                List<FilesList_Complete> pairList = AreIdenticalFiles(folder1File.Value, folder2File, criteria) ? identicalFiles_FolderCompare : differentFiles_FolderCompare;

                pairIndex++;
                pairList.Add(NewFolderCompareItem(folder1File.Value, folder1File.Key, pairIndex));
                pairList.Add(NewFolderCompareItem(folder2File, folder1File.Key, pairIndex));
            }
        }

        private static FilesList_Complete NewFolderCompareItem(FileInfo file, string relativePath, int pairIndex)
        {
            FilesList_Complete item = NewFilesListItem(file, string.Empty);
            item.RelativePath = relativePath;
            item.GroupIndex = pairIndex;
            return item;
        }
        #endregion

    }
}
