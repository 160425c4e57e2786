/*
 * Writes a small config file to a temporary path, reads it through
 * ConfigFilesHandler.ReadConfigFile into a list, and checks which entries survive and what values
 * they end with. The finally block deletes the file even when reading throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DupInOut.Classes;
using Xunit;

namespace DupInOut.Tests
{
    public class ConfigFilesHandlerTests
    {
        [Fact]
        public void ReadsValuesSkipsCommentsAndResolvesNewLinesAndReferences()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[]
            {
                "; comment",
                "# comment",
                "Yes_Button = Yes",
                "Warning_MsgCaption=Warning",
                "Two_Lines=first#NewLinesecond",
                "Same_As_Yes=%Yes_Button%",
                "No_Value=",
                "=No name"
            });

            List<NameValueProperty.NMProperty> list = new List<NameValueProperty.NMProperty>();
            try
            {
                new ConfigFilesHandler().ReadConfigFile(file, list);
            }
            finally
            {
                File.Delete(file);
            }

            // Comment lines, the entry with no value and the entry with no name are expected to be
            // dropped. The other four are kept in file order, and %Yes_Button% takes the value
            // read earlier.
            Assert.Equal(new[] { "Yes_Button", "Warning_MsgCaption", "Two_Lines", "Same_As_Yes" }, list.Select(x => x.Name));
            Assert.Equal("Yes", list[0].Value);
            Assert.Equal("first" + Environment.NewLine + "second", list[2].Value);
            Assert.Equal("Yes", list[3].Value);
        }
    }
}
