/*
 * Builds a fresh temporary tree per test, holding a plain file, an empty file, a hidden file, a
 * copy in a subfolder and a file under $Recycle.Bin. The tests then run Functions.CollectFiles and
 * the hash, compare and size helpers against it. CollectFiles takes its ignore rules from the
 * shared Settings.Default, so each test sets them through SetIgnoreRules, and Dispose reloads
 * Settings before deleting the tree. Collected paths are made relative to the root and sorted, so
 * the expected arrays depend on neither scan order nor the temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DupInOut.Classes;
using DupInOut.Data.Settings;
using Xunit;

namespace DupInOut.Tests
{
    /// <summary>
    /// The file-level rules the duplicate scan rests on: which files it collects, the content hash
    /// and the byte comparison.
    /// </summary>
    public class ScanRulesTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "dio-scan-" + Guid.NewGuid().ToString("N"));

        public ScanRulesTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            Directory.CreateDirectory(Path.Combine(root, "$Recycle.Bin"));
            File.WriteAllText(Path.Combine(root, "a.txt"), "same");
            File.WriteAllText(Path.Combine(root, "empty.txt"), "");
            File.WriteAllText(Path.Combine(root, ".hidden.txt"), "hidden");
            // Hidden by its attribute as on Windows; the leading dot makes it hidden on Linux
            File.SetAttributes(Path.Combine(root, ".hidden.txt"), FileAttributes.Hidden);
            File.WriteAllText(Path.Combine(root, "sub", "b.txt"), "same");
            File.WriteAllText(Path.Combine(root, "$Recycle.Bin", "c.txt"), "deleted");
        }

        public void Dispose()
        {
            Settings.Default.Reload();
            Directory.Delete(root, true);
        }

        private List<string> Collect(params string[] folders)
        {
            // Empty include and exclude lists mean no type filter, as the unfiltered results show.
            return CollectFiltered(new string[0], new string[0], folders);
        }

        private List<string> CollectFiltered(string[] includedExtensions, string[] excludedExtensions, params string[] folders)
        {
            return Functions.CollectFiles(folders, includedExtensions, excludedExtensions, CancellationToken.None).Select(x => Path.GetRelativePath(root, x.FullName)).OrderBy(x => x).ToList();
        }

        private static void SetIgnoreRules(bool hidden, bool recycleBin, bool zeroSized, bool subFolders, bool overrideIgnore)
        {
            Settings.Default.IgnoreHiddenFiles = hidden;
            Settings.Default.IgnoreRecycleBinContents = recycleBin;
            Settings.Default.IgnoreZeroSizedFiles = zeroSized;
            Settings.Default.IgnoreSubFolders = subFolders;
            Settings.Default.OverrideIgnore = overrideIgnore;
        }

        [Fact]
        public void IgnoreRulesLeaveOutHiddenEmptyAndRecycledFiles()
        {
            // With hidden, recycled and empty files ignored and subfolders scanned, only a.txt and
            // sub/b.txt remain. The second call flips each rule, so the three top-level files come
            // back and both folders are skipped.
            SetIgnoreRules(true, true, true, false, true);
            Assert.Equal(new[] { "a.txt", Path.Combine("sub", "b.txt") }, Collect(root));

            SetIgnoreRules(false, false, false, true, true);
            Assert.Equal(new[] { ".hidden.txt", "a.txt", "empty.txt" }, Collect(root));
        }

        [Fact]
        public void OverlappingFoldersGiveEachFileOnce()
        {
            SetIgnoreRules(true, true, true, false, true);

            // sub is passed on its own and is also inside root, yet b.txt is expected only once.
            Assert.Equal(new[] { "a.txt", Path.Combine("sub", "b.txt") }, Collect(root, Path.Combine(root, "sub")));
        }

        [Fact]
        public void AnAddedFolderThatARuleSkipsIsScannedOnlyWithOverrideIgnore()
        {
            string recycleBin = Path.Combine(root, "$Recycle.Bin");

            SetIgnoreRules(true, true, true, false, true);
            // When the recycle bin is itself the folder given, its files are read despite the rule
            // only while OverrideIgnore is on. With it off, nothing is collected.
            Assert.Equal(new[] { Path.Combine("$Recycle.Bin", "c.txt") }, Collect(recycleBin));

            SetIgnoreRules(true, true, true, false, false);
            Assert.Empty(Collect(recycleBin));
        }

        [Fact]
        public void FiltersTakeOnlyIncludedTypesAndNoExcludedOnes()
        {
            SetIgnoreRules(true, true, true, false, true);
            File.WriteAllText(Path.Combine(root, "photo.JPG"), "photo");

            // Extensions may be written with or without a dot or *., separated by commas,
            // semicolons or spaces, and match regardless of case. A file that is both included and
            // excluded is left out.
            Assert.Equal(new[] { "photo.JPG" }, CollectFiltered(Functions.ParseExtensions("jpg, *.png").ToArray(), new string[0], root));
            Assert.Equal(new[] { "photo.JPG" }, CollectFiltered(new string[0], Functions.ParseExtensions(".txt").ToArray(), root));
            Assert.Empty(CollectFiltered(Functions.ParseExtensions(".jpg;.txt").ToArray(), Functions.ParseExtensions("JPG .txt").ToArray(), root));
        }

        [Fact]
        public void EqualContentGivesEqualHashAndEqualBytes()
        {
            string a = Path.Combine(root, "a.txt"), b = Path.Combine(root, "sub", "b.txt"), c = Path.Combine(root, "other.txt");
            File.WriteAllText(c, "sane");

            Assert.Equal(Functions.GetFileHash(a), Functions.GetFileHash(b));
            Assert.NotEqual(Functions.GetFileHash(a), Functions.GetFileHash(c));
            Assert.True(Functions.FilesAreEqual(a, b));
            Assert.False(Functions.FilesAreEqual(a, c));
            // other.txt differs from a.txt in one byte at the same length, and the recycled file
            // differs in length as well.
            Assert.False(Functions.FilesAreEqual(a, Path.Combine(root, "$Recycle.Bin", "c.txt")));
        }

        [Fact]
        public void SizesAreWrittenInTheLargestFittingUnit()
        {
            Assert.Equal("900 bytes", Functions.FormatFileSize(900));
            // 1536 bytes gives 1.5 KB, so units step by 1024. The expected text uses the same
            // format string, so the current culture's decimal separator cannot break the check.
            Assert.Equal(string.Format("{0:0.##} KB", 1.5), Functions.FormatFileSize(1536));
            Assert.Equal("25 MB", Functions.FormatFileSize(25 * 1048576L));
        }
    }
}
