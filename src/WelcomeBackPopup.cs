using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offline-earnings summary shown on return: the planet, the time away and the cash earned.
/// </summary>
public class WelcomeBackPopup : SimpleAnimatedPopup
{
    public delegate void WelcomeBackHandler(Result result);

    public enum Result
    {
        Ok
    }

    [SerializeField]
    private Text planetNameText;
    [SerializeField]
    private Text timePassedText;
    [SerializeField]
    private Text earningsText;
    [SerializeField]
    private Button okButton;

    private WelcomeBackHandler welcomeBackHandler;

    public void Initialize(string planetName, double timePassed, double earningWhileOffline, WelcomeBackHandler welcomeBackHandler)
    {
        this.welcomeBackHandler = welcomeBackHandler;

        // Planet names are localisation keys.
        DiggerJConstants.Utilities.SetLocalizedText(planetNameText, planetName);
        timePassedText.text = NumberUtils.TimeFormat(timePassed, timePassed >= DiggerJConstants.Constants.dayInSeconds);
        // Amount and suffix are formatted apart (threshold 1e6) so the suffix word is localised.
        DiggerJConstants.Utilities.SetLocalizedTextWithString(earningsText, NumberUtils.GetNumberString(earningWhileOffline, true, false, 1e6), NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(earningWhileOffline, false, true, 1e6)) + " ", true);
    }

    private void OnOkButtonClicked()
    {
        // Hides before reporting, so a popup opened by the handler is queued behind this one.
        Hide();

        if (welcomeBackHandler != null)
        {
            welcomeBackHandler(Result.Ok);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            OnOkButtonClicked();
    }

    private void Awake()
    {
        okButton.onClick.AddListener(OnOkButtonClicked);
    }
}
