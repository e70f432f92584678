/*
 * Picks the localization language from the device's system language and supplies fonts for UI Text
 * components. InitCountryManager must run before any text lookup, because it sets the
 * LanguageManager language that every key lookup uses. The static helpers then resolve a key to
 * localized text, choose a font from the device language and the text's last character, and assign
 * both to a Text. SetFontByQuizLang picks a font from a given quiz language instead of the device
 * language.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
using System;

/// <summary>
/// The static helpers reach the font fields through Singleton&lt;CountryManager&gt;.Instance, so
/// the fonts must be assigned on that instance.
/// </summary>
public class CountryManager : Singleton<CountryManager>
{
    public Font koreanFont;
    public Font englishFont;
    /// <summary>
    /// SetLanguage sets this to null on Korean or English devices unless the quiz language is
    /// Japanese.
    /// </summary>
    public Font japaneaseFont;

    public void InitCountryManager()
    {
        SetLanguage();
    }

    private void SetLanguage()
    {
        // Only Korean, English and Japanese select their own table; any other system language
        // falls back to "en".
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                LanguageManager.Instance.ChangeLanguage("ko");
                // The Japanese font is kept only where a Japanese device or quiz needs it. Clearing
                // it lets UnloadUnusedAssets below release it if nothing else holds it.
                if (GlobalValue.constData.quizLang != SystemLanguage.Japanese)
                    japaneaseFont = null;
                break;
            case SystemLanguage.English:
                LanguageManager.Instance.ChangeLanguage("en");
                if (GlobalValue.constData.quizLang != SystemLanguage.Japanese)
                    japaneaseFont = null;
                break;
            case SystemLanguage.Japanese:
                LanguageManager.Instance.ChangeLanguage("ja");
                break;
            default:
                LanguageManager.Instance.ChangeLanguage("en");
                break;
        }
        // Runs after the Japanese font reference may have been dropped, so the released font can
        // actually be unloaded.
        Resources.UnloadUnusedAssets();
    }

    public static void SetTextValue(string key, Text text)
    {
        string value = GetTextValue(key);
        // The font is chosen from the resolved text rather than the key, because GetCurrFont
        // inspects the text's last character.
        text.font = Singleton<CountryManager>.Instance.GetCurrFont(value);
        text.text = value;
    }

    public static void SetFormatedTextValue(string key, int value, Text text)
    {
        string formatedValue = GetFormatedTextValue(key, value);
        if(text != null)
        {
            text.font = Singleton<CountryManager>.Instance.GetCurrFont(formatedValue);
            text.text = formatedValue;
        }
    }

    public static void SetFontByCurrSource(string source, Text text)
    {
        text.font = Singleton<CountryManager>.Instance.GetCurrFont(source);
        text.text = source;
    }

    public static string GetTextValue(string key)
    {
        return LanguageManager.Instance.GetTextValue(key);
    }

    public static string GetFormatedTextValue(string key, int value)
    {
        // Every "XX" in the localized text becomes the number, e.g. "XX stars" with 5 gives "5
        // stars"; text without "XX" is returned unchanged.
        return LanguageManager.Instance.GetTextValue(key).Replace("XX", value.ToString());
    }

    public bool IsOXAnswerCountry()
    {
        SystemLanguage currLanguage = Application.systemLanguage;
        // True only for Korean and Japanese device languages.
        if (currLanguage == SystemLanguage.Korean || currLanguage == SystemLanguage.Japanese)
            return true;

        return false;
    }

    /// <summary>
    /// Keyed on the quiz language passed in, so a quiz can use a font different from the device
    /// language.
    /// </summary>
    public void SetFontByQuizLang(Text text, SystemLanguage sl)
    {
        switch (sl)
        {
            case SystemLanguage.Korean:
                text.font = koreanFont;
                break;
            case SystemLanguage.Japanese:
                text.font = japaneaseFont;
                break;
            default:
                text.font = englishFont;
                break;
        }
    }

    /// <summary>
    /// Only the final character is tested: on a Korean or Japanese device, "Stage A" ends in a
    /// Latin letter and gets englishFont, while text ending in a native character gets the native
    /// font. Source must be non-empty. Other devices always get englishFont.
    /// </summary>
    private Font GetCurrFont(string source)
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                if (IsEnglish(source[source.Length - 1]))
                    return englishFont;
                else
                    return koreanFont;
            case SystemLanguage.Japanese:
                if (IsEnglish(source[source.Length - 1]))
                    return englishFont;
                else
                    return japaneaseFont;
            default:
                return englishFont;
        }
    }

    private bool IsEnglish(char ch)
    {
        // ASCII letters only; digits, punctuation and accented letters count as not English.
        if (('a' <= ch && ch <= 'z') || ('A' <= ch && ch <= 'Z'))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
