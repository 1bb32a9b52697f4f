/// <summary>
/// Service locator. It is created on first access, since LocalizedText reads it from its Awake,
/// before any scene start-up code has run. English is loaded as both the default and the current
/// language, so words resolve from the first lookup; GameController switches to the saved language
/// once the game state is loaded.
/// </summary>
public class Facade
{
    private static Facade instance;

    public PopupService Popups { get; private set; }
    public ResourceService Resources { get; private set; }
    public LocalizationService Localization { get; private set; }
    /// <summary>
    /// The application service lives on its own GameObject.
    /// </summary>
    public ApplicationService App { get; private set; }

    public static Facade I
    {
        get
        {
            if (instance == null)
            {
                // Assigned before Initialize, because LocalizationService loads its words through
                // Facade.I.Resources.
                instance = new Facade();
                instance.Initialize();
            }
            return instance;
        }
    }

    private Facade()
    {
        Resources = new ResourceService();
        Localization = new LocalizationService();
        Popups = new PopupService();
    }

    private void Initialize()
    {
        Resources.Initialize();
        Localization.Initialize();
        Popups.Initialize();

        // SetDefaultLanguage must come first: SetLanguage merges over the default words.
        Localization.SetDefaultLanguage(LocalizationService.Language.EN);
        Localization.SetLanguage(LocalizationService.Language.EN);

        App = ApplicationService.Create();
        App.Initialize();
    }
}
