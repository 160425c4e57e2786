/*
 * Checks instance helpers of Functions one rule at a time against fixed inputs, using one
 * Functions instance per test. Only the last test touches the disk: it creates a temporary file
 * and expects AwaitFileDeletion, given 1000, to leave it gone.
 */
using System;
using System.Globalization;
using System.IO;
using DupInOut.Classes;
using Xunit;

namespace DupInOut.Tests
{
    /// <summary>
    /// The Functions rules that the mark tools and the licence rest on.
    /// </summary>
    public class FunctionsTests
    {
        private readonly Functions functions = new Functions();

        [Fact]
        public void ProductKeysAreWrittenInGroupsOfFive()
        {
            // Keys are expected in dash-separated groups of five whether or not the dashes are
            // already there. Null gives an empty string rather than an exception.
            Assert.Equal("ABCDE-12345-FGHIJ", functions.AddDashesToProductKey("ABCDE12345FGHIJ"));
            Assert.Equal("ABCDE-12345-FGHIJ", functions.AddDashesToProductKey("ABCDE-12345-FGHIJ"));
            Assert.Equal(string.Empty, functions.AddDashesToProductKey(null));
        }

        [Fact]
        public void HashesAreLowercaseHexDigests()
        {
            // The 32 and 64 lowercase hex characters fit 128-bit and 256-bit digests of the same
            // input.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", functions.GenerateMD5Hash("abc"));
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", functions.GetChecksum("abc"));
        }

        [Fact]
        public void IsBelowDirectoryTakesSubfoldersButNotNamesThatOnlyStartAlike()
        {
            // The separator is passed in. The lower-case path against C:\Data\ shows that the
            // match ignores case and a trailing separator. Data2 must not count as below Data, and
            // an empty folder matches nothing.
            Assert.True(functions.IsBelowDirectory(@"C:\Data\Photos\a.jpg", @"C:\Data", @"\"));
            Assert.True(functions.IsBelowDirectory(@"c:\data\a.jpg", @"C:\Data\", @"\"));
            Assert.False(functions.IsBelowDirectory(@"C:\Data2\a.jpg", @"C:\Data", @"\"));
            Assert.False(functions.IsBelowDirectory(@"C:\Data\a.jpg", "", @"\"));
        }

        [Fact]
        public void ContainsHonoursTheComparison()
        {
            Assert.True(functions.Contains("Holiday Photo.JPG", "photo", StringComparison.OrdinalIgnoreCase));
            Assert.False(functions.Contains("Holiday Photo.JPG", "photo", StringComparison.Ordinal));
        }

        [Fact]
        public void FileNamesWithSystemCharactersAreRefused()
        {
            // A colon is refused, while an underscore and a trailing space are accepted.
            Assert.True(functions.UnsupportedCharsFoundInFileName("copy:of"));
            Assert.False(functions.UnsupportedCharsFoundInFileName("copy_of "));
        }

        [Fact]
        public void DatesParseInTheGivenCulture()
        {
            // Each date is read by one of the two cultures only, whatever the current culture is
            CultureInfo german = new CultureInfo("de-DE");

            Assert.True(functions.IsValidDate("12/31/2025 10:00:00", CultureInfo.InvariantCulture));
            Assert.False(functions.IsValidDate("12/31/2025 10:00:00", german));
            Assert.True(functions.IsValidDate("31.12.2025 10:00:00", german));
            Assert.False(functions.IsValidDate("31.12.2025 10:00:00", CultureInfo.InvariantCulture));
            Assert.False(functions.IsValidDate(null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void CancelledFolderPickerGivesAnEmptyPath()
        {
            // A null array, as from a cancelled picker, gives an empty string, and a single
            // element gives that element.
            Assert.Equal(string.Empty, functions.ConvertStringArrayToString(null));
            Assert.Equal(@"C:\Data", functions.ConvertStringArrayToString(new[] { @"C:\Data" }));
        }

        [Fact]
        public void AwaitFileDeletionRemovesTheFile()
        {
            string file = Path.GetTempFileName();

            functions.AwaitFileDeletion(file, 1000);

            Assert.False(File.Exists(file));
        }
    }
}
