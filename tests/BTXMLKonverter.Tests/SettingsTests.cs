/*
 * Checks two behaviours of MainPageLogic: settings written to the local folder come back unchanged
 * in a new instance, and the UI culture in force when DictKitolt runs decides which display texts
 * become the dictionary keys.
 */
using System.Globalization;
using System.IO;
using BTXMLKonverter.WIN.AppResources;
using RalvalixBT;
using Xunit;
using static BTXMLKonverter.WIN.Tests.Conversion;

namespace BTXMLKonverter.WIN.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsAreWrittenAndReadBack()
        {
            // Settings are written to and read from whatever folder NewFolder returns.
            Ralvalix.LocalDir = NewFolder();
            var mpl = new MainPageLogic();
            // SettingsRead runs before the assignments, so the values below override anything it
            // loads.
            mpl.SettingsRead();
            mpl.Lang = "en-US";
            mpl.AktSort = "Time";
            mpl.AktSortNovekvo = false;
            mpl.SelectedTipus = Tipus.Automata;
            // Picked by code page number; the round trip expects it to come back as "ibm852".
            mpl.Encoding = Ralvalix.CodePageNames[852];
            // Accented letters check that non-ASCII paths survive the write and read.
            mpl.SourceFolder = @"C:\Átutalások\Őszi űrlapok";
            mpl.FileFilter = "*.txt";
            mpl.ExportFolder = @"D:\Kimenő";

            // Nothing is written while the window is starting.
            Assert.False(mpl.SettingsWrite());
            Assert.False(File.Exists(Path.Combine(Ralvalix.LocalDir, Static.SettingsFn)));

            mpl.Init = false;
            Assert.True(mpl.SettingsWrite());

            // A second instance proves the values come from the file, not from memory.
            var read = new MainPageLogic();
            read.SettingsRead();
            Assert.Equal("en-US", read.Lang);
            Assert.Equal("Time", read.AktSort);
            Assert.False(read.AktSortNovekvo);
            Assert.Equal(Tipus.Automata, read.SelectedTipus);
            Assert.Equal("ibm852", read.Encoding);
            Assert.Equal(@"C:\Átutalások\Őszi űrlapok", read.SourceFolder);
            Assert.Equal("*.txt", read.FileFilter);
            Assert.Equal(@"D:\Kimenő", read.ExportFolder);
        }

        /// <summary>
        /// The language App.SetLang applies picks the texts, which are the dictionaries' keys.
        /// </summary>
        [Fact]
        public void TextsFollowTheLanguage()
        {
            var mpl = new MainPageLogic();

            CultureInfo.CurrentUICulture = new CultureInfo("hu-HU");
            // DictKitolt is rerun after each culture change, because the keys are built from the
            // culture's texts.
            mpl.DictKitolt();
            Assert.Equal("Time", mpl.dictSort["Dátum"]);
            Assert.Equal("A forrásfájl hibás.", LocalizationResources.C_ForrasFajlHiba);

            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            mpl.DictKitolt();
            // Only the key changes with the language; the stored value "Time" stays the same.
            Assert.Equal("Time", mpl.dictSort["Date"]);
            Assert.Equal(Tipus.Automata, mpl.dictTipus["Automata"]);
            Assert.Equal("The source file is faulty.", LocalizationResources.C_ForrasFajlHiba);
        }
    }
}
