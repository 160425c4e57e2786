/*
 * Tests pure helpers of the music and image searches with fixed values and no files.
 */
using System.Linq;
using DupInOut.Classes;
using Xunit;

namespace DupInOut.Tests
{
    /// <summary>
    /// The rules of the music search (which tags make a group) and of the image search (when two
    /// images look alike).
    /// </summary>
    public class MediaRulesTests
    {
        [Fact]
        public void SongsGroupByArtistAndTitleIgnoringCase()
        {
            // Spaces around the tags and their case are expected not to matter. The file name and
            // extension are ignored while both tags are filled.
            Assert.Equal(Functions.GetMusicGroupKey("The Band", "Song", "a.mp3", 0), Functions.GetMusicGroupKey(" the band", "SONG ", "b.flac", 0));
            Assert.NotEqual(Functions.GetMusicGroupKey("The Band", "Song", "a.mp3", 0), Functions.GetMusicGroupKey("The Band", "Other song", "a.mp3", 0));
        }

        [Fact]
        public void SongsWithoutTagsAreSkippedOrComparedByFileName()
        {
            // With last argument 0, a missing artist gives no key, so the song is left out. With
            // 1, songs that lack a tag are keyed by file name, ignoring case and extension.
            Assert.Null(Functions.GetMusicGroupKey("", "Song", "Track 01.mp3", 0));
            Assert.Equal(Functions.GetMusicGroupKey("The Band", "", "track 01.wma", 1), Functions.GetMusicGroupKey("", "", "Track 01.mp3", 1));
        }

        [Fact]
        public void TheAverageHashSetsTheBitsAboveTheAverage()
        {
            byte[] grayValues = Enumerable.Repeat((byte)10, 64).ToArray();
            grayValues[0] = 200;
            grayValues[63] = 200;

            // Sixty-two values of 10 and two of 200 average 1020 / 64, about 15.9. Only the first
            // and last values lie above that, which gives bits 0 and 63.
            Assert.Equal(1UL | (1UL << 63), Functions.GetAverageHash(grayValues));
        }

        [Fact]
        public void ImagesLookAlikeUpToTheDifferingBitsOfTheThreshold()
        {
            ulong hash = 0xF0F0F0F0F0F0F0F0;

            // XOR with 0x3, 0x3F and 0xFFF flips 2, 6 and 12 bits, and each of these is accepted,
            // while one more bit is refused. So Level1, Level2 and Level3 allow at most 2, 6 and
            // 12 differing bits.
            Assert.True(Functions.IsImageAlike(hash, hash ^ 0x3, Enums.ImageSimilarityThreshold.Level1));
            Assert.False(Functions.IsImageAlike(hash, hash ^ 0x7, Enums.ImageSimilarityThreshold.Level1));
            Assert.True(Functions.IsImageAlike(hash, hash ^ 0x3F, Enums.ImageSimilarityThreshold.Level2));
            Assert.False(Functions.IsImageAlike(hash, hash ^ 0x7F, Enums.ImageSimilarityThreshold.Level2));
            Assert.True(Functions.IsImageAlike(hash, hash ^ 0xFFF, Enums.ImageSimilarityThreshold.Level3));
            Assert.False(Functions.IsImageAlike(hash, hash ^ 0x1FFF, Enums.ImageSimilarityThreshold.Level3));
        }
    }
}
