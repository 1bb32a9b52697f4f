/// <summary>
/// Title screen strings, in the current language.
/// </summary>
public static class GameText
{
    public static string copyrightText
    {
        get { return Facade.I.Localization.GetWord("copyright"); }
    }

    public static string pressToStartText
    {
        get { return Facade.I.Localization.GetWord("press-to-start"); }
    }
}
