using UnityEngine;
using UnityEngine.UI;

namespace DiggerJConstants
{
    /// <summary>
    /// Sets a Text from a localisation key. An empty key gives an empty word (the number suffixes
    /// are "" below a thousand), and a key the localisation lacks is shown as it is, so raw captions
    /// such as "OK" pass through. The label takes the localisation font.
    /// </summary>
    public static class Utilities
    {
        public static void SetLocalizedText(this Text text, string key)
        {
            text.text = GetWord(text, key);
        }

        /// <summary>
        /// valueFirst puts the value before the word: ("million", "1.5 ", true) gives "1.5 million",
        /// while ("mine", " #3") gives "Mine #3".
        /// </summary>
        public static void SetLocalizedTextWithString(this Text text, string key, string value, bool valueFirst = false)
        {
            string word = GetWord(text, key);
            text.text = valueFirst ? value + word : word + value;
        }

        private static string GetWord(Text text, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return "";
            }

            Font font = text.font;
            string word = Facade.I.Localization.GetWord(key, ref font);
            text.font = font;
            return Facade.I.Localization.HasWord(key) ? word : key;
        }
    }
}
