// Replaces the Smart Localization plug-in (SmartLocalization): one JSON file of texts per language in Resources.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager
    {
        private static LanguageManager instance;

        private Dictionary<string, string> texts = new Dictionary<string, string>();

        static LanguageManager()
        {
            Engine.Unloading += () => instance = null;
        }

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                }
                return instance;
            }
        }

        /// <summary>Loads Resources "Languages/&lt;code&gt;", a JSON object of key -> text.</summary>
        public void ChangeLanguage(string languageCode)
        {
            var asset = Resources.Load<TextAsset>("Languages/" + languageCode);
            texts = JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text);
        }

        /// <summary>A key the language lacks reads as the key itself.</summary>
        public string GetTextValue(string key)
        {
            string value;
            return texts.TryGetValue(key, out value) ? value : key;
        }
    }
}
