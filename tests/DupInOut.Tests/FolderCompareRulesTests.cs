/*
 * Tests the folder compare helpers on a temporary tree that the constructor builds and Dispose
 * deletes, with one file at the top and one in a subfolder. xUnit makes a new instance for each
 * test, so each test gets its own tree. One test keys files by relative path, one checks the two
 * identity criteria, and one checks the CSV and HTML list export.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DupInOut.Classes;
using Xunit;

namespace DupInOut.Tests
{
    /// <summary>
    /// The rules the folder compare rests on: pairing by relative path, the two criteria, and
    /// the list export.
    /// </summary>
    public class FolderCompareRulesTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "dio-compare-" + Guid.NewGuid().ToString("N"));

        public FolderCompareRulesTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "one", "sub"));
            File.WriteAllText(Path.Combine(root, "one", "top.txt"), "top");
            File.WriteAllText(Path.Combine(root, "one", "sub", "deep.txt"), "deep");
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void FilesAreKeyedByTheirRelativePathAtTheChosenDepth()
        {
            string folder = Path.Combine(root, "one");

            Assert.Equal(new[] { "top.txt" }, Functions.GetFilesByRelativePath(folder, Enums.FolderCompareDepth.Toplevel).Keys);

            // A trailing separator on the folder is not expected to change the keys, which stay
            // relative to the folder. The lookup by TOP.TXT shows that keys match regardless of
            // case.
            Dictionary<string, FileInfo> files = Functions.GetFilesByRelativePath(folder + Path.DirectorySeparatorChar, Enums.FolderCompareDepth.Subfolders);
            Assert.Equal(new[] { Path.Combine("sub", "deep.txt"), "top.txt" }, files.Keys.OrderBy(x => x));
            Assert.True(files.ContainsKey("TOP.TXT"));
        }

        [Fact]
        public void NameSizeDateLooksAtTheTimeAndContentAtTheBytes()
        {
            string file1 = Path.Combine(root, "a.txt"), file2 = Path.Combine(root, "b.txt"), file3 = Path.Combine(root, "c.txt");
            File.WriteAllText(file1, "same");
            File.WriteAllText(file2, "same");
            File.WriteAllText(file3, "sane");
            // a and b have the same content but write times a day apart. a and c have the same
            // time and size but differ in one byte. So each criterion separates a different pair.
            File.SetLastWriteTimeUtc(file1, new DateTime(2025, 1, 1, 0, 0, 0, DateTimeKind.Utc));
            File.SetLastWriteTimeUtc(file2, new DateTime(2025, 1, 2, 0, 0, 0, DateTimeKind.Utc));
            File.SetLastWriteTimeUtc(file3, new DateTime(2025, 1, 1, 0, 0, 0, DateTimeKind.Utc));

            Assert.False(Functions.AreIdenticalFiles(new FileInfo(file1), new FileInfo(file2), Enums.FolderCompareCriteria.NameSizeDate));
            Assert.True(Functions.AreIdenticalFiles(new FileInfo(file1), new FileInfo(file3), Enums.FolderCompareCriteria.NameSizeDate));
            Assert.True(Functions.AreIdenticalFiles(new FileInfo(file1), new FileInfo(file2), Enums.FolderCompareCriteria.Content));
            Assert.False(Functions.AreIdenticalFiles(new FileInfo(file1), new FileInfo(file3), Enums.FolderCompareCriteria.Content));
        }

        [Fact]
        public void ExportQuotesCsvCellsAndEncodesHtml()
        {
            // The cell holds quotes, a comma and angle brackets. CSV is expected to wrap each cell
            // in quotes and double the inner ones, and HTML to encode the quotes and brackets as
            // entities.
            var lists = new[] { new KeyValuePair<string, List<string[]>>("Only in folder 1 (1)", new List<string[]> { new[] { "C:\\a \"b\", c.txt", "<5>" } }) };
            string[] titles = { "Full path", "Size" };

            string csv = Functions.ComposeListExport(Enums.ListExportFormat.CSV, titles, lists);
            Assert.Contains("\"Only in folder 1 (1)\"", csv);
            Assert.Contains("\"C:\\a \"\"b\"\", c.txt\",\"<5>\"", csv);

            string html = Functions.ComposeListExport(Enums.ListExportFormat.HTML, titles, lists);
            Assert.Contains("<td>C:\\a &quot;b&quot;, c.txt</td><td>&lt;5&gt;</td>", html);
        }
    }
}
