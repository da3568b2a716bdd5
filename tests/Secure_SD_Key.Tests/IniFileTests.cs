/*
 * Checks IniFile against files written to fresh temp paths: parsing of sections, keys, comments
 * and quoted values, splitting of list values, refusal of bad input, reading a seeded scrambled
 * file, and writing back through UpdateFile and through the per-key WriteIniFile, ReadIniFile and
 * DeleteKey calls. Each test uses its own path from Ui.TempFile, so no test depends on another's
 * file.
 */
using Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace Secure_SD_Key.Tests
{
    public class IniFileTests
    {
        /// <summary>
        /// Shared by the parsing and scrambling tests. It mixes a line comment, a block comment
        /// spanning a line break, a repeated key, tab padding and inline block comments, so one
        /// file covers every parsing rule asserted below.
        /// </summary>
        private const string Text =
            "// Reader settings\r\n" +
            "[General]\r\n" +
            "Name = \"Secure SD\" trailing;\r\n" +
            "/* block\r\n   comment */\r\n" +
            "Ports=1, 2,  3;\r\n" +
            "Name=ignored;\r\n" +
            "\r\n" +
            "[Power]\r\n" +
            "Volt\t= 3.3 ;\r\n" +
            "Amp /* max */ = 2 /* A */ ;\r\n";

        [Fact]
        public void ParsesSectionsValuesCommentsAndQuotes()
        {
            string Path = Ui.TempFile();
            File.WriteAllText(Path, Text, Encoding.Unicode);
            using (IniFile Ini = new IniFile(Path))
            {
                // The quoted text alone is the value; the word after the closing quote and before
                // ';' is dropped.
                Assert.Equal("Secure SD", Ini.ReadIniValue("General", "Name", "x"));
                Assert.Equal("3.3", Ini.ReadIniValue("Power", "Volt", "x"));
                // Both block comments around Amp are removed and the padding trimmed, leaving "2".
                Assert.Equal("2", Ini.ReadIniValue("Power", "Amp", "x"));
                Assert.Equal("x", Ini.ReadIniValue("Power", "Missing", "x"));
                // A missing key gives the default, but a missing section gives null from
                // GetIniParameter rather than an empty map.
                Assert.Null(Ini.GetIniParameter("Missing"));
                // Keys keep file order, and the second Name adds no entry; the first assertion
                // shows the first value wins.
                Assert.Equal(new[] { "Name", "Ports" }, Ini.GetIniParameter("General").Keys);
                // ReadIniAllData returns the text as read, comments included, not a rebuilt file.
                Assert.Equal(Text, Ini.ReadIniAllData());
            }
        }

        [Fact]
        public void SplitsListValues()
        {
            string Path = Ui.TempFile();
            File.WriteAllText(Path, "[List]\r\nSizes=1,2,,\t3;\r\nEnds=1,2,;\r\n", Encoding.Unicode);
            IniFile Ini = new IniFile(Path);
            List<string> Items = new List<string>();
            // Empty items are dropped and whitespace trimmed, so "1,2,,\t3" gives three items, not
            // four.
            Ini.ReadIniValueToList("List", "Sizes", ",", ref Items);
            Assert.Equal(new[] { "1", "2", "3" }, Items);

            Items.Clear();
            // A separator at the end adds no empty item.
            Ini.ReadIniValueToList("List", "Ends", ",", ref Items);
            Assert.Equal(new[] { "1", "2" }, Items);

            Items.Clear();
            // A count of 2 takes only the first two of the three items.
            Ini.ReadIniValueToList("List", "Sizes", ",", ref Items, 2);
            Assert.Equal(new[] { "1", "2" }, Items);

            Items.Clear();
            // Asking for 4 items when only three exist throws.
            Assert.StartsWith("[Ini File Error]", Assert.ThrowsAny<System.Exception>(() => Ini.ReadIniValueToList("List", "Sizes", ",", ref Items, 4)).Message);
        }

        [Fact]
        public void RefusesBadCommentsAndMissingFiles()
        {
            string Path = Ui.TempFile();
            File.WriteAllText(Path, "[Paths]\r\nRoot=C:/data;\r\n", Encoding.Unicode);
            Assert.StartsWith("[Ini File Error]", Assert.ThrowsAny<System.Exception>(() => new IniFile(Path)).Message);
            // TempFile only makes a name, so this path does not exist.
            Assert.StartsWith("[Error] : Can't open file", Assert.ThrowsAny<System.Exception>(() => new IniFile(Ui.TempFile())).Message);
        }

        [Fact]
        public void ReadsAFileScrambledWithItsSeed()
        {
            // The generator is MT19937: seed 5489 gives 3499211612 first.
            Assert.Equal(3499211612u, new Mersenne(5489).BRandom());
            const uint Seed = 20240601;
            // Scrambled as IniFileLoader expects: the low nibble of every byte but CR and LF is
            // XORed with the Mersenne sequence of the seed.
            Mersenne Random = new Mersenne(Seed);
            StringBuilder Scrambled = new StringBuilder();
            // Only scrambled characters draw a number from Random, so CR and LF do not advance the
            // sequence and the loader must skip them the same way to stay in step.
            foreach (char Plain in Text)
                Scrambled.Append((Plain == '\r' || Plain == '\n') ? Plain : (char)((Plain & 0xF0) + ((Plain ^ Random.IRandom(0, 255)) & 0x0F)));
            string Path = Ui.TempFile();
            File.WriteAllText(Path, Scrambled.ToString(), Encoding.Unicode);

            // The seed constructor unscrambles before parsing, so values and raw text match the
            // plain file.
            IniFile Ini = new IniFile(Seed, Path);
            Assert.Equal("Secure SD", Ini.ReadIniValue("General", "Name", "x"));
            Assert.Equal("3.3", Ini.ReadIniValue("Power", "Volt", "x"));
            Assert.Equal(Text, Ini.ReadIniAllData());
        }

        [Fact]
        public void UpdateFileWritesTheValuesBack()
        {
            string Path = Ui.TempFile();
            IniFile Ini = new IniFile(Path, IniFile.FILE_CREATE_NEW);
            Ini.WriteIniValue("Card", "Label", "SDCARD");
            Ini.WriteIniValue("Card", "Size", 64);
            // Writing Label again replaces its value in place, so Label stays before Size in the
            // output.
            Ini.WriteIniValue("Card", "Label", "NEW");
            // The file is closed when UpdateFile returns.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // /proc/self/fd lists this process's open descriptors, so this check needs a Linux
            // procfs.
            int OpenFiles = Directory.GetFiles("/proc/self/fd").Length;
            Ini.UpdateFile();
            Assert.Equal(OpenFiles, Directory.GetFiles("/proc/self/fd").Length);

            // UpdateFile ends each section with a blank line and writes UTF-16 little endian,
            // whose byte order mark FF FE the next line checks.
            Assert.Equal("[Card]\r\nLabel=NEW;\r\nSize=64;\r\n\r\n", File.ReadAllText(Path, Encoding.Unicode));
            Assert.Equal(new byte[] { 0xFF, 0xFE }, new[] { File.ReadAllBytes(Path)[0], File.ReadAllBytes(Path)[1] });
            // The integer is stored as the text "64", and a fresh IniFile parses the written file.
            Assert.Equal("64", new IniFile(Path).ReadIniValue("Card", "Size", "x"));
        }

        [Fact]
        public void ProfileApiWritesReadsAndDeletesKeys()
        {
            string Path = Ui.TempFile();
            IniFile Ini = new IniFile(Path, false);
            Ini.WriteIniFile("Reader", "Power", 3.3);
            Ini.WriteIniFile("Reader", "Mode", "Fast");
            // WriteIniFile writes straight to the file, so its text is complete right after the
            // calls and has no closing blank line.
            Assert.Equal("[Reader]\r\nPower=3.3;\r\nMode=Fast;\r\n", File.ReadAllText(Path));
            Assert.Equal("3.3", Ini.ReadIniFile("Reader", "Power", "none"));

            Ini.DeleteKey("Reader", "Power");
            Assert.Equal("none", Ini.ReadIniFile("Reader", "Power", "none"));
            Assert.Equal("Fast", Ini.ReadIniFile("Reader", "Mode", "none"));

            // A UTF-16 file, as UpdateFile writes it, stays UTF-16 and readable by the loader.
            Ini.WriteIniValue("Card", "Label", "SDCARD");
            // UpdateFile writes only the in-memory data, so the Reader keys written through
            // WriteIniFile are gone afterwards, as the last assertion shows.
            Ini.UpdateFile();
            // Size is inserted after Label and before the section's blank line.
            Ini.WriteIniFile("Card", "Size", 64);
            Assert.Equal("SDCARD", Ini.ReadIniFile("Card", "Label", "none"));
            Assert.Equal("64", new IniFile(Path).ReadIniValue("Card", "Size", "x"));
            Assert.Equal("[Card]\r\nLabel=SDCARD;\r\nSize=64;\r\n\r\n", new IniFile(Path, true).ReadIniAllData());
        }
    }
}
