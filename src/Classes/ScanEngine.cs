/*
 * Finds duplicate files and compares two folders, keeping all results in static lists that the
 * rest of the program reads. FindDuplicates collects the files, then picks one search: same size
 * with an optional content check, music tags, or image likeness. Each result item carries its
 * group key in Hash, and the duplicates list is then replaced. The excluded list is emptied and
 * the per-folder report rebuilt from the new list, in that order. CompareFolders fills four lists
 * in the same way: pairs of identical files, pairs of different files, and the files found in only
 * one of the two folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DupInOut.Data.Credentials;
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
        /// <summary>
        /// Emptied by every FindDuplicates run.
        /// </summary>
        public static List<FilesList_Complete> excludedDuplicatesList = new List<FilesList_Complete>();
        /// <summary>
        /// Rebuilt from duplicatesList by FillAdvancedDuplicatesReport.
        /// </summary>
        public static List<AdvancedDuplicatesReportList> advancedDuplicatesReportList = new List<AdvancedDuplicatesReportList>();

        #endregion

        #region Duplicates Scan

        /// <summary>
        /// Finds the duplicates among the files of the folders. The standard search compares by
        /// FileCompareAlgo_ComboIndex: 0 same size, 1 same size and same content hash, 2 same size
        /// and equal bytes; the music search by artist and title; the image search by likeness.
        /// Hash holds the group key. The result replaces the duplicates list and empties the
        /// excluded list. Only the files the file-type filters let through are compared. Runs off
        /// the UI thread; throws OperationCanceledException when cancelled.
        /// </summary>
        public static void FindDuplicates(IEnumerable<string> folders, ICollection<string> includedExtensions, ICollection<string> excludedExtensions, Enums.DupFinderCompareMethod compareMethod, Enums.ImageSimilarityThreshold imageSimilarityThreshold, CancellationToken cancellationToken, Action<string> reportProgress)
        {
            List<FileInfo> files = CollectFiles(folders, includedExtensions, excludedExtensions, cancellationToken);
            // #x1 takes the file count with group separators, e.g. 12345 shows as "12,345" in an
            // English culture.
            reportProgress(Dictionary.Default.ScanCollectingFiles_Label.Replace("#x1", files.Count.ToString("n0")));

            if (compareMethod == Enums.DupFinderCompareMethod.MusicSearch)
            {
                duplicatesList = FindMusicDuplicates(files, cancellationToken, reportProgress);
            }
            else if (compareMethod == Enums.DupFinderCompareMethod.ImageSearch)
            {
                duplicatesList = FindImageDuplicates(files, imageSimilarityThreshold, cancellationToken, reportProgress);
            }
            else
            {
                duplicatesList = FindFileDuplicates(files, cancellationToken, reportProgress);
            }

            // Cleared after the new list is in place so no items from an earlier scan remain.
            excludedDuplicatesList.Clear();
            // Must follow the assignment above, because the report is built from duplicatesList.
            FillAdvancedDuplicatesReport();
        }

        private static List<FilesList_Complete> FindFileDuplicates(List<FileInfo> files, CancellationToken cancellationToken, Action<string> reportProgress)
        {
            // Only a size shared by at least two files can hold duplicates. Example: sizes 10, 10
            // and 20 keep only the group of 10. Larger sizes come first.
            List<List<FileInfo>> sizeGroups = files.GroupBy(x => x.Length).Where(g => g.Count() > 1).OrderByDescending(g => g.Key).Select(g => g.ToList()).ToList();
            // totalFiles counts only files in the kept groups. comparedFiles grows after each
            // group, so progress shows the files done before the current group.
            int totalFiles = sizeGroups.Sum(g => g.Count), comparedFiles = 0;
            int compareMethod = Settings.Default.FileCompareAlgo_ComboIndex;
            List<FilesList_Complete> duplicates = new List<FilesList_Complete>();

            foreach (List<FileInfo> sizeGroup in sizeGroups)
            {
                reportProgress(Dictionary.Default.ScanComparingFiles_Label.Replace("#x1", comparedFiles.ToString("n0")).Replace("#x2", totalFiles.ToString("n0")));

                foreach (KeyValuePair<string, List<FileInfo>> group in GroupSameSizeFiles(sizeGroup, compareMethod, cancellationToken))
                {
                    // A group with one file has no duplicate and is dropped; every kept item gets
                    // the group key as its Hash.
                    if (group.Value.Count > 1) { duplicates.AddRange(group.Value.Select(x => NewFilesListItem(x, group.Key))); }
                }

                comparedFiles += sizeGroup.Count;
            }

            return duplicates;
        }

        /// <summary>
        /// Audio files with the same artist and title; files without those tags are skipped or
        /// compared by file name, as MusicTagsMissingActionIndex says.
        /// </summary>
        private static List<FilesList_Complete> FindMusicDuplicates(List<FileInfo> files, CancellationToken cancellationToken, Action<string> reportProgress)
        {
            // The extension is lowercased before the lookup, so ".MP3" and ".mp3" are treated
            // alike.
            List<FileInfo> audioFiles = files.Where(x => Definitions.audioFileExtensions.Contains(x.Extension.ToLowerInvariant())).ToList();
            List<FilesList_Complete> musicFiles = new List<FilesList_Complete>();

            for (int i = 0; i < audioFiles.Count; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                reportProgress(Dictionary.Default.ScanComparingFiles_Label.Replace("#x1", i.ToString("n0")).Replace("#x2", audioFiles.Count.ToString("n0")));

                // Null means the file could not be read or was skipped for missing tags.
                FilesList_Complete musicFile = ReadMusicFile(audioFiles[i], Settings.Default.MusicTagsMissingActionIndex);
                if (musicFile != null) { musicFiles.Add(musicFile); }
            }

            // Keeps only keys shared by two or more files; flattening keeps each group's files
            // next to each other.
            return musicFiles.GroupBy(x => x.Hash).Where(g => g.Count() > 1).SelectMany(g => g).ToList();
        }

        private static FilesList_Complete ReadMusicFile(FileInfo file, int musicTagsMissingActionIndex)
        {
            try
            {
                BugFixes_ThirdPartyLibs bugFixes = new BugFixes_ThirdPartyLibs();

                using (TagLib.File tagFile = TagLib.File.Create(file.FullName))
                {
                    string artist = bugFixes.OverrideNullStrVal_TagLibSharp(tagFile.Tag.FirstPerformer);
                    string title = bugFixes.OverrideNullStrVal_TagLibSharp(tagFile.Tag.Title);
                    // A null key leaves the file out of the results.
                    string groupKey = GetMusicGroupKey(artist, title, file.Name, musicTagsMissingActionIndex);

                    if (groupKey == null) { return null; }

                    FilesList_Complete musicFile = NewFilesListItem(file, groupKey);
                    musicFile.Artist = artist;
                    musicFile.Title = title;
                    musicFile.Album = bugFixes.OverrideNullStrVal_TagLibSharp(tagFile.Tag.Album);
                    musicFile.Genre = bugFixes.OverrideNullStrVal_TagLibSharp(tagFile.Tag.FirstGenre);
                    musicFile.Track = tagFile.Tag.Track.ToString();
                    musicFile.Year = tagFile.Tag.Year.ToString();
                    musicFile.BitRate = tagFile.Properties.AudioBitrate;
                    musicFile.Duration = tagFile.Properties.Duration;
                    // The cast drops any fraction of a millisecond.
                    musicFile.Duration_MS = (long)tagFile.Properties.Duration.TotalMilliseconds;
                    return musicFile;
                }
            }
            catch (Exception)
            {
                // Not a readable audio file
                return null;
            }
        }

        /// <summary>
        /// Images that look alike at the chosen threshold, by the bits their perceptual hashes
        /// share; each group is keyed by the hash of its first image.
        /// </summary>
        private static List<FilesList_Complete> FindImageDuplicates(List<FileInfo> files, Enums.ImageSimilarityThreshold imageSimilarityThreshold, CancellationToken cancellationToken, Action<string> reportProgress)
        {
            // Same lowercase extension filter as the music search, against the image list.
            List<FileInfo> imageFiles = files.Where(x => Definitions.imageFileExtensions.Contains(x.Extension.ToLowerInvariant())).ToList();
            // Each entry holds the hash of the group's first image and all images placed in that
            // group.
            List<Tuple<ulong, List<FilesList_Complete>>> groups = new List<Tuple<ulong, List<FilesList_Complete>>>();

            for (int i = 0; i < imageFiles.Count; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                reportProgress(Dictionary.Default.ScanComparingFiles_Label.Replace("#x1", i.ToString("n0")).Replace("#x2", imageFiles.Count.ToString("n0")));

                ulong imageHash;
                FilesList_Complete imageFile = ReadImageFile(imageFiles[i], out imageHash);
                if (imageFile == null) { continue; }

                // First fit: a new image is checked only against each group's first hash, in
                // creation order. It joins the first match or starts a new group, so the file
                // order can change the grouping.
                Tuple<ulong, List<FilesList_Complete>> group = groups.FirstOrDefault(g => IsImageAlike(g.Item1, imageHash, imageSimilarityThreshold));
                if (group == null)
                {
                    group = Tuple.Create(imageHash, new List<FilesList_Complete>());
                    groups.Add(group);
                }

                // Every member gets its group's first hash as 16 lowercase hex digits, e.g. 255
                // becomes "00000000000000ff".
                imageFile.Hash = group.Item1.ToString("x16");
                group.Item2.Add(imageFile);
            }

            // Images that matched no other image are dropped.
            return groups.Where(g => g.Item2.Count > 1).SelectMany(g => g.Item2).ToList();
        }

        private static FilesList_Complete ReadImageFile(FileInfo file, out ulong imageHash)
        {
            // Set before the try because an out parameter must have a value when the catch returns
            // null.
            imageHash = 0;

            try
            {
                // FileShare.ReadWrite lets files that other programs hold open still be read. The
                // thumbnail scales the whole image to 8 by 8 pixels, giving 64 values.
                using (FileStream stream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream, false, false))
                using (System.Drawing.Bitmap thumbnail = new System.Drawing.Bitmap(image, 8, 8))
                {
                    byte[] grayValues = new byte[64];

                    for (int i = 0; i < grayValues.Length; i++)
                    {
                        // Row-major order: i % 8 is the column and i / 8 the row, so i = 10 reads
                        // pixel (2, 1).
                        System.Drawing.Color pixel = thumbnail.GetPixel(i % 8, i / 8);
                        // Integer luma with weights 0.299, 0.587 and 0.114. Pure white gives 255;
                        // pure red gives 255 * 299 / 1000 = 76.
                        grayValues[i] = (byte)((pixel.R * 299 + pixel.G * 587 + pixel.B * 114) / 1000);
                    }

                    imageHash = GetAverageHash(grayValues);

                    // Hash stays empty here; FindImageDuplicates sets it once the group is known.
                    FilesList_Complete imageFile = NewFilesListItem(file, string.Empty);
                    imageFile.Resolution = image.Width + " x " + image.Height;
                    imageFile.BitDepth = System.Drawing.Image.GetPixelFormatSize(image.PixelFormat);
                    // Widening to long before multiplying avoids int overflow, e.g. 50000 x 50000
                    // = 2.5 billion.
                    imageFile.PixelsCount = (long)image.Width * image.Height;
                    return imageFile;
                }
            }
            catch (Exception)
            {
                // Not a readable image
                return null;
            }
        }

        /// <summary>
        /// Splits files of one size into groups of equal files, keyed by the group's Hash. A file
        /// that cannot be read is left out.
        /// </summary>
        private static Dictionary<string, List<FileInfo>> GroupSameSizeFiles(List<FileInfo> sizeGroup, int compareMethod, CancellationToken cancellationToken)
        {
            Dictionary<string, List<FileInfo>> groups = new Dictionary<string, List<FileInfo>>();
            // Every file in the group has the same length, and the caller passes only groups of
            // two or more.
            string sizeKey = sizeGroup[0].Length.ToString();

            // Method 0 reads no file contents: the whole size group is one group keyed by its
            // size.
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
                    // Method 1 keys by content hash. Any other value compares bytes with the first
                    // file of each existing group. With no match it makes a new key such as
                    // "4096-3" for a 4096-byte file when two groups exist; groups only grow, so
                    // the key is new.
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
            // Folder paths are grouped ignoring case, so "C:\A" and "c:\a" count as one folder;
            // the folder with most duplicates comes first.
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
        /// <summary>
        /// Files found only in the first folder, with GroupIndex 0.
        /// </summary>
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
            // Files are keyed by path relative to their folder, so the same relative path in both
            // folders makes a pair.
            Dictionary<string, FileInfo> folder1Files = GetFilesByRelativePath(folder1, depth);
            Dictionary<string, FileInfo> folder2Files = GetFilesByRelativePath(folder2, depth);
            // Increased before each pair, so pairs are numbered 1, 2 and so on, and 0 marks files
            // found in only one folder.
            int pairIndex = 0;

            identicalFiles_FolderCompare.Clear();
            differentFiles_FolderCompare.Clear();
            // Files found in one folder only are sorted by relative path.
            folder1AdditionalFiles_FolderCompare = folder1Files.Where(x => !folder2Files.ContainsKey(x.Key)).OrderBy(x => x.Key).Select(x => NewFolderCompareItem(x.Value, x.Key, 0)).ToList();
            folder2AdditionalFiles_FolderCompare = folder2Files.Where(x => !folder1Files.ContainsKey(x.Key)).OrderBy(x => x.Key).Select(x => NewFolderCompareItem(x.Value, x.Key, 0)).ToList();

            foreach (KeyValuePair<string, FileInfo> folder1File in folder1Files.Where(x => folder2Files.ContainsKey(x.Key)).OrderBy(x => x.Key))
            {
                FileInfo folder2File = folder2Files[folder1File.Key];
                // The criteria decide which of the two lists gets both rows of this pair.
                List<FilesList_Complete> pairList = AreIdenticalFiles(folder1File.Value, folder2File, criteria) ? identicalFiles_FolderCompare : differentFiles_FolderCompare;

                pairIndex++;
                // The first folder's row comes first. Both rows carry the same relative path and
                // index; an identical "a.txt" as the first pair adds two rows with GroupIndex 1.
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
