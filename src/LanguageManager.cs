public class LanguageManager
{
    /// <summary>
    /// Id of the selected language, the key into the apps' title translations.
    /// </summary>
    public static string selectedLanguage = "en";
}
