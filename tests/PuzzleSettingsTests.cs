/*
 * Tests how PuzzleSettings reads and saves the application configuration. Each read runs in a
 * fresh AppDomain whose ConfigurationFile is the file under test: InNewDomain passes the save flag
 * in with SetData, ReadSettings runs there and puts its results back under "result". ConfigFile
 * writes a temporary config with DisplayNumbers False and an optional NumberColor. The tests check
 * the values read and the fallback to white, that Save writes the running program's config so a
 * later domain sees it, and that Save returns false when a key is missing.
 */
using System;
using System.Drawing;
using System.IO;
using TilePuzzleSettings;
using Xunit;

namespace TilePuzzle.Tests {
    public class PuzzleSettingsTests {
        /// <summary>
        /// Starts PuzzleSettings, and Save when asked, in a new AppDomain that reads configFile, as
        /// the program's next start would. Returns DisplayNumbers, NumberColor as ARGB, and what Save returned.
        /// </summary>
        private static object[] InNewDomain(string configFile, bool save) {
            AppDomainSetup setup = new AppDomainSetup {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = configFile
            };
            // The new domain gets the current base directory, so it loads the same assemblies, but
            // reads configFile in place of the current config.
            AppDomain domain = AppDomain.CreateDomain("settings", null, setup);
            try {
                domain.SetData("save", save);
                // DoCallBack takes a method with no arguments, so the flag and result travel
                // through the domain's data slots.
                domain.DoCallBack(ReadSettings);
                return (object[])domain.GetData("result");
            }
            finally {
                // Unloading in finally frees the domain even when the callback or a cast throws.
                AppDomain.Unload(domain);
            }
        }

        private static void ReadSettings() {
            PuzzleSettings settings = new PuzzleSettings();
            // The && skips Save when the flag is false, and saved is then false, which is the
            // third value the read-only tests expect.
            bool saved = (bool)AppDomain.CurrentDomain.GetData("save") && settings.Save();
            // ToArgb reduces the colour to an int, so Assert.Equal compares only its value and not
            // how the Color was created.
            AppDomain.CurrentDomain.SetData("result", new object[] { settings.DisplayNumbers, settings.NumberColor.ToArgb(), saved });
        }

        private static string ConfigFile(string numberColor) {
            // GetTempFileName creates a new empty file; each caller deletes it in finally.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>"
                + "<add key=\"DisplayNumbers\" value=\"False\" />"
                + (numberColor == null ? "" : "<add key=\"NumberColor\" value=\"" + numberColor + "\" />")
                + "</appSettings></configuration>");
            return file;
        }

        /// <summary>
        /// 0xFFFF8000 is opaque #FF8000 and is read as written with DisplayNumbers false; a missing
        /// NumberColor or "NoColour" is expected to give opaque white and DisplayNumbers true.
        /// </summary>
        [Theory]
        [InlineData("#FF8000", false, unchecked((int)0xFFFF8000))]
        [InlineData(null, true, unchecked((int)0xFFFFFFFF))]
        [InlineData("NoColour", true, unchecked((int)0xFFFFFFFF))]
        public void ReadsTheConfigOrFallsBackWhenNumberColorIsMissingOrNoColour(string numberColor, bool displayNumbers, int argb) {
            string file = ConfigFile(numberColor);
            try {
                Assert.Equal(new object[] { displayNumbers, argb, false }, InNewDomain(file, false));
            }
            finally {
                File.Delete(file);
            }
        }

        [Fact]
        public void SaveWritesTheProgramsConfigForTheNextStart() {
            // The test process's own config is the file Save writes, so a new domain reading it
            // sees what the next start would.
            string file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            // Saving two different pairs in turn keeps a value left from an earlier run or pass
            // from satisfying the check.
            foreach (bool displayNumbers in new[] { false, true }) {
                PuzzleSettings settings = new PuzzleSettings();
                settings.DisplayNumbers = displayNumbers;
                settings.NumberColor = displayNumbers ? Color.Red : Color.FromArgb(255, 128, 0);

                Assert.True(settings.Save());
                Assert.Equal(new object[] { displayNumbers, settings.NumberColor.ToArgb(), false }, InNewDomain(file, false));
            }
        }

        [Fact]
        public void SaveReturnsFalseWhenAKeyIsMissingFromTheConfig() {
            string file = ConfigFile(null);
            try {
                // Index 2 holds what Save returned inside the domain reading a config without
                // NumberColor.
                Assert.False((bool)InNewDomain(file, true)[2]);
                // The file still holds no "True", so the failed Save left no DisplayNumbers value
                // of True in it.
                Assert.DoesNotContain("True", File.ReadAllText(file));
            }
            finally {
                File.Delete(file);
            }
        }
    }
}
