/*
 * A settings and navigation menu that turns each button press and toggle change into a Result
 * value for one handler the caller supplies. Initialize stores the audio and sound-effect states
 * and the handler, and it may start a looping glint on the blow-up image. Button listeners are
 * added in Awake, while the toggles are subscribed and set in Start. The flags from Initialize
 * therefore reach the toggles only if it runs before Start. The close button and the Escape key
 * both report Close and then hide the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PlayFab;


public class ToolBoxMenuPopup : SimpleAnimatedPopup
{
    public delegate void ToolBoxMenuHandler(Result result);
    
    public enum Result
    {
        YourStates,
        BlowUp,
        Help,
        GalaxyMap,
        VideoAd,
        Store,
        BuyCoins,
        Close,
        TestPopup,
        AudioToggledOn,
        AudioToggledOff,
        sfxToggledOn,
        sfxToggledOff,
        MoreGames,
        RateUs,
        Terms,
        Lang,
        Privacy
    }

    [SerializeField]
    private Button yourStatesButton;
    [SerializeField]
    private Button blowupButton;
    [SerializeField]
    private Button helpButton;
    [SerializeField]
    private Button galaxyMapButton;
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private Button testPopupButton;
    [SerializeField]
    private Button storeButton;
    [SerializeField]
    private Button buyCoinsButton;
    [SerializeField]
    private AnimatedTextToggle audioOnOffToggle;
    [SerializeField]
    private AnimatedTextToggle m_SFXOnOffToggle;
    [SerializeField]
    private Image blowUpGlintImage;
    [SerializeField]
    private Button moreGamesButton;
    [SerializeField]
    private Button rateUsButton;
    [SerializeField]
    private Button langButton;
    [SerializeField]
    private Button privacyButton;
    [SerializeField]
    private Button termsButton;

    private ToolBoxMenuHandler handler;
    /// <summary>
    /// Held until Start pushes them into the two toggles; they default to false.
    /// </summary>
    private bool audioIsOn;
    private bool sfxIsOn;

    /// <summary>
    /// A setBlowUpGlint value of false only skips starting the glint; it does not stop one that is
    /// already running.
    /// </summary>
    public void Initialize(bool audioIsOn, bool sfxIsOn, bool setBlowUpGlint, ToolBoxMenuHandler handler)
    {
        this.audioIsOn = audioIsOn;
        this.sfxIsOn = sfxIsOn;
        this.handler = handler;
        
        if (setBlowUpGlint)
            GlintBlowUpImage();
    }
    
    /// <summary>
    /// Calls the handler only when one is set, so presses before Initialize are dropped.
    /// </summary>
    private void SetResult(Result result)
    {
        if (handler != null)
            handler(result);
    }
    
    /// <summary>
    /// Turns the toggle's new state into one of two results; for example, true becomes
    /// AudioToggledOn. The sound-effect toggle below works the same way.
    /// </summary>
    private void AudioSwitchToggle(bool isOn)
    {
        if (isOn)
        {
            SetResult(Result.AudioToggledOn);
        }
        else
        {
            SetResult(Result.AudioToggledOff);
        }
    }
    
    private void SFXSwitchToggle(bool isOn)
    {
        if (isOn)
        {
            SetResult(Result.sfxToggledOn);
        }
        else
        {
            SetResult(Result.sfxToggledOff);
        }
    }
    
    private void OnYourStatesButtonClicked()
    {
        SetResult(Result.YourStates);
    }

    private void OnBlowUpButtonClicked()
    {
        SetResult(Result.BlowUp);
    }

    private void OnHelpButtonClicked()
    {
        SetResult(Result.Help);
    }
    
    private void OnGalaxyMapButtonClicked()
    {
        SetResult(Result.GalaxyMap);
    }

    private void OnCloseButtonClicked()
    {
        SetResult(Result.Close);
        Hide();
    }
    
    private void OnTestPopupButtonClicked()
    {
        SetResult(Result.TestPopup);
    }
    
    private void OnStoreButtonClicked()
    {
        SetResult(Result.Store);
    }
    
    private void OnBuyCoinsButtonClicked()
    {
        SetResult(Result.BuyCoins);
    }

    private void OnMoreGamesButtonClicked()
    {
        SetResult(Result.MoreGames);
    }
    
    private void OnRateUsButtonClicked()
    {
        SetResult(Result.RateUs);
    }
    
    private void OnLangButtonClicked()
    {
        SetResult(Result.Lang);
    }
    
    private void OnPrivacyButtonClicked()
    {
        SetResult(Result.Privacy);
    }
    
    private void OnTermsButtonClicked()
    {
        SetResult(Result.Terms);
    }
    
    /// <summary>
    /// Returns early when the glint image is already enabled, so repeated calls do not restart the
    /// sweep. Otherwise any running tween on it is killed, and the image slides to local x 130 over
    /// one second, restarting forever.
    /// </summary>
    private void GlintBlowUpImage()
    {
        if (blowUpGlintImage.gameObject.GetComponent<Image>().enabled)
            return;
        
        blowUpGlintImage.transform.DOKill();
        blowUpGlintImage.transform.DOLocalMoveX(130, 1).SetLoops(-1, LoopType.Restart);
        EnableGlint(true);
    }
    
    private void EnableGlint(bool enable)
    {
        blowUpGlintImage.gameObject.GetComponent<Image>().enabled = enable;
    }
    
    /// <summary>
    /// Polled every frame; Escape, which is also the Android back key, runs the same close path as
    /// the close button.
    /// </summary>
    private void Update () {
        if (Input.GetKeyDown (KeyCode.Escape)) {
            Debug.Log("Back Button");
            OnCloseButtonClicked();
        }
    }

    private void Awake()
    {
        yourStatesButton.onClick.AddListener(OnYourStatesButtonClicked);
        blowupButton.onClick.AddListener(OnBlowUpButtonClicked);
        helpButton.onClick.AddListener(OnHelpButtonClicked);
        closeButton.onClick.AddListener(OnCloseButtonClicked);
        
        // The test button is hidden outside development builds and gets a listener only when
        // GameController.DEVELOPMENT is set.
        if (!GameController.DEVELOPMENT)
            testPopupButton.gameObject.SetActive(false);
        else
            testPopupButton.onClick.AddListener(OnTestPopupButtonClicked);
        
        galaxyMapButton.onClick.AddListener(OnGalaxyMapButtonClicked);
        storeButton.onClick.AddListener(OnStoreButtonClicked);
        buyCoinsButton.onClick.AddListener(OnBuyCoinsButtonClicked);
        moreGamesButton.onClick.AddListener(OnMoreGamesButtonClicked);
        rateUsButton.onClick.AddListener(OnRateUsButtonClicked);
        langButton.onClick.AddListener(OnLangButtonClicked);
        privacyButton.onClick.AddListener(OnPrivacyButtonClicked);
        termsButton.onClick.AddListener(OnTermsButtonClicked);
    }

    private void Start()
    {
        audioOnOffToggle.ToggleValueChangedEvent += AudioSwitchToggle;
        m_SFXOnOffToggle.ToggleValueChangedEvent += SFXSwitchToggle;
        
        audioOnOffToggle.SetValue(audioIsOn);
        m_SFXOnOffToggle.SetValue(sfxIsOn);
    }
}
