/*
 * Panels built from text, int, bool and option settings are saved to .las files in unique scratch
 * folders and loaded into panels holding other values. The tests check round trips, the encoding
 * of colons and newlines, the reporting of bad lines, and that a missing file keeps the current
 * values.
 */
using System;
using System.IO;
using Xunit;

namespace LuXr.Tests
{
    public class SettingsTests
    {
        private static SettingsPanel Panel(string text, int number, bool flag, int choice)
        {
            // The int setting allows 0..10, and the option's index 1 reads back as "two".
            return new SettingsPanel(new Setting[] {
                new TextSetting("text", "Text", text),
                new IntSetting("number", "Number", number, 0, 10),
                new BoolSetting("flag", "Flag", flag),
                new OptionSetting("choice", "Choice", new[] { "one", "two" }, choice)
            });
        }

        private static string TempFile()
        {
            // A new folder for every call, so no test can read another's file.
            return Path.Combine("scratch", Guid.NewGuid().ToString(), "panel.las");
        }

        [Fact]
        public void EachSettingTypeIsSavedAndLoadedBack()
        {
            string file = TempFile();
            Panel("a b", 7, true, 1).SaveTo(file);

            SettingsPanel loaded = Panel("", 0, false, 0);
            loaded.LoadFrom(file);

            Assert.Equal("a b", loaded["text"]);
            Assert.Equal(7, loaded["number"]);
            Assert.Equal(true, loaded["flag"]);
            Assert.Equal("two", loaded["choice"]);

            // A file that holds only an empty text must still load "" rather than keep "a b".
            new SettingsPanel(new Setting[] { new TextSetting("text", "Text", "") }).SaveTo(file);
            loaded.LoadFrom(file);
            Assert.Equal("", loaded["text"]);
        }

        [Fact]
        public void TextWithColonsAndNewlinesStaysOnOneLineAndComesBack()
        {
            string file = TempFile();
            new SettingsPanel(new Setting[] { new TextSetting("text", "Text", "C:\\x : y\nnext", 40, 2) }).SaveTo(file);

            string[] lines = File.ReadAllLines(file);
            Assert.Single(lines);
            // Exactly one colon, the key separator, so the colon and newline inside the value are
            // written in encoded form.
            Assert.Equal(1, lines[0].Split(':').Length - 1);

            SettingsPanel loaded = new SettingsPanel(new Setting[] { new TextSetting("text", "Text", "", 40, 2) });
            loaded.LoadFrom(file);
            Assert.Equal("C:\\x : y\nnext", loaded["text"]);
        }

        [Fact]
        public void CorruptedAndUnknownEntriesAreReportedAndSkipped()
        {
            string file = TempFile();
            // WriteAllText creates no folder, so it is made here first.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Four reports: "lots" is not a number, bogus is an unknown key, 99 is above 10, and
            // junk has no colon; number keeps 3 while flag still loads.
            File.WriteAllText(file, "number : lots\nbogus : 1\nnumber : 99\nflag : True\njunk\n");

            SettingsPanel loaded = Panel("", 3, false, 0);
            var reports = Ui.Dismiss(() => loaded.LoadFrom(file));

            Assert.Equal(4, reports.Count);
            Assert.Contains("bogus", reports[1]);
            Assert.Contains("junk", reports[3]);
            Assert.Equal(3, loaded["number"]);
            Assert.Equal(true, loaded["flag"]);
        }

        [Fact]
        public void AMissingFileKeepsTheValues()
        {
            SettingsPanel loaded = Panel("kept", 3, false, 0);
            // Loading a file that does not exist keeps every value.
            loaded.LoadFrom(TempFile());
            Assert.Equal("kept", loaded["text"]);
        }
    }
}
