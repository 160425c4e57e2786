/*
 * Reads Name=Value text files into a list of NMProperty entries, then replaces values written as
 * %Name% with another entry's value. ReadConfigFile appends to the caller's list and runs
 * LoadDynamicValues over the whole list; LoadConfigFileIntoSettings builds a fresh list that way
 * and copies matching entries into a settings object.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace DupInOut.Classes
{
    public class ConfigFilesHandler
    {
        ErrorLogging errorLogging = new ErrorLogging();

        public void ReadConfigFile(string file, List<NameValueProperty.NMProperty> list, string separator = "=", string newLine = "#NewLine")
        {
            // A missing file adds nothing and also skips LoadDynamicValues.
            if (!File.Exists(file)) return;

            using (StreamReader reader = new StreamReader(file))
            {
                while (reader.Peek() >= 0)
                {
                    string line = reader.ReadLine().Trim();
                    try
                    {
                        if (line.StartsWith(";") || line.StartsWith("#"))
                            continue;

                        // Lines with no separator, an empty name or an empty value are dropped;
                        // blank lines fall out here too.
                        if (!line.Contains(separator) || line.StartsWith(separator) || line.EndsWith(separator))
                            continue;

                        // separator must be one character for char.Parse; the count of 2 keeps
                        // later separators in the value, so "a=b=c" gives Name "a" and Value
                        // "b=c".
                        string[] arrLine = line.Split(new[] { char.Parse(separator) }, 2);
                        NameValueProperty.NMProperty nm = new NameValueProperty.NMProperty();
                        nm.Name = arrLine[0].Trim();
                        // Each occurrence of the newLine token in a value becomes a real line
                        // break.
                        nm.Value = arrLine[1].Trim().Replace(newLine, Environment.NewLine);

                        if (string.IsNullOrEmpty(nm.Name))
                            continue;


                        list.Add(nm);
                    }
                    catch (Exception) { }
                }
            }

            LoadDynamicValues(list);
        }

        /// <summary>
        /// Reads a language or skin file into the settings class of the same names: each Name=Value
        /// line sets the setting of that name; names the class does not hold are passed over.
        /// </summary>
        public void LoadConfigFileIntoSettings(string file, ApplicationSettingsBase settings)
        {
            List<NameValueProperty.NMProperty> list = new List<NameValueProperty.NMProperty>();
            ReadConfigFile(file, list);

            foreach (NameValueProperty.NMProperty item in list.Where(x => settings.Properties[x.Name] != null))
            {
                // Entries are applied in list order, so a name repeated in the file ends with its
                // last value.
                settings[item.Name] = item.Value;
            }
        }

        public void LoadDynamicValues(List<NameValueProperty.NMProperty> list)
        {
            foreach (var itm in list)
            {
                try
                {
                    string s = itm.Value;
                    if (s.StartsWith("%") && s.EndsWith("%"))
                    {
                        // Example: with Title=App then Caption=%Title%, Caption becomes "App".
                        // Only targets without % count, so order matters: A=%B%, B=%C%, C=x leaves
                        // A unchanged but sets B to x. A missing target makes .Value throw on
                        // null; the catch keeps the old value.
                        s = list.FirstOrDefault(i => i.Name == s.Replace("%", "") && !i.Value.Contains("%")).Value;
                    }
                    itm.Value = s;
                }
                catch (Exception) { }
            }
        }
    }
}
