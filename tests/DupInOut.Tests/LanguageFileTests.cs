/*
 * Loads language files into the shared Dictionary.Default settings object through
 * ConfigFilesHandler.LoadConfigFileIntoSettings and checks what the settings hold afterwards. The
 * tests change that shared object, so Dispose reloads it and the next test starts from its stored
 * values.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using DupInOut.Classes;
using DupInOut.Data.Settings;
using Xunit;

namespace DupInOut.Tests
{
    /// <summary>
    /// Reading a language file into Dictionary, as the program does at start and after a change
    /// of language.
    /// </summary>
    public class LanguageFileTests : IDisposable
    {
        public void Dispose()
        {
            Dictionary.Default.Reload();
        }

        [Fact]
        public void TheShippedEnglishFileHoldsEveryStringOfDictionary()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "English.lng");
            string[] names = Dictionary.Default.Properties.Cast<SettingsProperty>().Select(x => x.Name).ToArray();
            // Every string is first set to a marker. Any name that the shipped file leaves out
            // then still holds the marker after loading and fails the check.
            foreach (string name in names) { Dictionary.Default[name] = "unset"; }

            new ConfigFilesHandler().LoadConfigFileIntoSettings(file, Dictionary.Default);

            Assert.DoesNotContain(names, x => (string)Dictionary.Default[x] == "unset");
            Assert.Equal("Error", Dictionary.Default.Error_MsgCaption);
            Assert.Equal("#x1" + Environment.NewLine + Environment.NewLine + "Details for support:" + Environment.NewLine + "#x2", Dictionary.Default.FriendlyActivationError);
        }

        [Fact]
        public void ALanguageFileReplacesTheStringsItNamesAndPassesOverUnknownNames()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "; Deutsch", "Yes_Button=Ja", "No_Button=%Yes_Button%", "Not_A_String=x" });
            try
            {
                new ConfigFilesHandler().LoadConfigFileIntoSettings(file, Dictionary.Default);
            }
            finally
            {
                File.Delete(file);
            }

            Assert.Equal("Ja", Dictionary.Default.Yes_Button);
            Assert.Equal("Ja", Dictionary.Default.No_Button);
            // Error_MsgCaption is not named in the file, so it keeps its value. Not_A_String has
            // no matching property, and loading has to pass over it without throwing for the test
            // to reach these checks.
            Assert.Equal("Error", Dictionary.Default.Error_MsgCaption);
        }
    }
}
