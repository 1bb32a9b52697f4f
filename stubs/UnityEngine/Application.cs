// Stand-in for UnityEngine.Application (Unity core), headless: URLs and scene loads are logged, Quit is recorded.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown,
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { return Headless.PersistentDataPath; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return Headless.SystemLanguage; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            // Logs instead of opening the URL as Unity does.
            Headless.AddLog("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only flags the request; Unity ends the app.
            Headless.QuitRequested = true;
        }

        public static void LoadLevel(string name)
        {
            Headless.AddLog("LoadLevel: " + name);
        }
    }
}
