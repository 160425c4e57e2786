/*
 * Checks how a link file name is built from a pattern, and how files matching a pattern are
 * removed once they pass an age in days. The second test works in a throwaway folder, sets file
 * times on either side of the limit, and deletes the folder in finally.
 */
using System;
using System.IO;
using DupInOut.Classes;
using Xunit;

namespace DupInOut.Tests
{
    /// <summary>
    /// The rules the fix commands and the history housekeeping rest on.
    /// </summary>
    public class FixRulesTests
    {
        /// <summary>
        /// {FileName} keeps the extension and {FileNameNoExtension} drops it. The extension
        /// argument is appended either way, so a .lnk pattern on Document1.docx gives
        /// Document1.docx.lnk.
        /// </summary>
        [Theory]
        [InlineData("{FileNameNoExtension} - Shortcut", ".lnk", "Document1 - Shortcut.lnk")]
        [InlineData("Shortcut to {FileName}", ".lnk", "Shortcut to Document1.docx.lnk")]
        [InlineData("{FileNameNoExtension} - HardLink", ".docx", "Document1 - HardLink.docx")]
        [InlineData("{FileName}", ".docx", "Document1.docx")]
        public void LinksAreNamedFromThePatternWithTheirExtension(string pattern, string extension, string expected)
        {
            Assert.Equal(expected, Functions.GetLinkFileName(pattern, "Document1.docx", extension));
        }

        [Fact]
        public void OnlyMatchingFilesOlderThanTheDaysAreDeleted()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dio-old-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string oldHistory = Path.Combine(folder, "old_010.dat"), newHistory = Path.Combine(folder, "new_010.dat"), oldOther = Path.Combine(folder, "old.log");
                foreach (string file in new[] { oldHistory, newHistory, oldOther }) { File.WriteAllText(file, "x"); }
                // 61 and 59 days fall on either side of the 60-day limit. The old .log file shows
                // that the *.dat pattern decides as well as age.
                File.SetLastWriteTime(oldHistory, DateTime.Now.AddDays(-61));
                File.SetLastWriteTime(oldOther, DateTime.Now.AddDays(-61));
                File.SetLastWriteTime(newHistory, DateTime.Now.AddDays(-59));

                Functions.DeleteOldFiles(folder, "*.dat", 60);

                Assert.False(File.Exists(oldHistory));
                Assert.True(File.Exists(newHistory));
                Assert.True(File.Exists(oldOther));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
