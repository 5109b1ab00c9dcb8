/*
 * Loads two display options, whether tile numbers are shown and their colour, from appSettings,
 * and writes them back to the executable's config file; property changes stay in memory until Save
 * is called.
 */
using System;
using System.Configuration;
using System.Drawing;
namespace TilePuzzleSettings{
    public class PuzzleSettings {
        private const string DISPLAY_NUMBERS = "DisplayNumbers";
        private const string NUMBER_COLOR = "NumberColor";

        private bool _displayNumbers;
        private Color _numberColor;

        public bool DisplayNumbers {
            get { return _displayNumbers; }
            set { _displayNumbers = value; }
        }

        public Color NumberColor {
            get { return _numberColor; }
            set { _numberColor = value; }
        }

        public PuzzleSettings() {
            // Any failure, such as an unparsable boolean or a missing NumberColor key, resets both
            // fields to defaults, even if the first read succeeded.
            try {
                _displayNumbers = Convert.ToBoolean(ConfigurationManager.AppSettings[DISPLAY_NUMBERS]);
                _numberColor = ColorTranslator.FromHtml(ConfigurationManager.AppSettings[NUMBER_COLOR].ToString());
            }
            catch (Exception) {
                _displayNumbers = true;
                _numberColor = Color.White;
            }
        }

        public bool Save() {
            try {
                Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // Only keys already in the file are updated; a missing key throws, so Save returns
                // false.
                cfg.AppSettings.Settings[DISPLAY_NUMBERS].Value = _displayNumbers.ToString();
                cfg.AppSettings.Settings[NUMBER_COLOR].Value = ColorTranslator.ToHtml(_numberColor);
                cfg.Save(ConfigurationSaveMode.Minimal);
                // Lets later AppSettings reads, including a new PuzzleSettings, see the saved
                // values instead of cached ones.
                ConfigurationManager.RefreshSection("appSettings");
                return true;
            }
            catch (Exception) {
                return false;
            }
        }
    }
}
