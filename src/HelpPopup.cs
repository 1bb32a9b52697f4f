/*
 * Initialize stores the handler and fills the version and player id labels, and Awake binds the
 * four buttons. Rate, Support and Coupon all go through SetResult, which reports to the handler
 * but leaves the popup open. Close and Escape only hide the popup and send no report, so the
 * handler never learns of a plain close.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Help menu: shows the game version and the player id, and reports Rate, Support and Coupon
/// (with the typed coupon code) to the handler.
/// </summary>
public class HelpPopup : SimpleAnimatedPopup
{
    /// <summary>
    /// couponTxt carries the typed code only for Coupon; Rate and Support pass null through
    /// SetResult's default argument.
    /// </summary>
    public delegate void HelpMenuHandler(Result result, string couponTxt);

    public enum Result
    {
        Rate,
        Support,
        Coupon
    }

    [SerializeField]
    private Text versionText;
    [SerializeField]
    private Text playerIdText;
    /// <summary>
    /// Holds the coupon code the player types.
    /// </summary>
    [SerializeField]
    private Text couponText;
    [SerializeField]
    private Button rateButton;
    [SerializeField]
    private Button supportButton;
    [SerializeField]
    private Button couponButton;
    [SerializeField]
    private Button closeButton;

    private HelpMenuHandler handler;

    /// <summary>
    /// A later call replaces the handler and shows the two strings exactly as given.
    /// </summary>
    public void Initialize(string version, string pfid, HelpMenuHandler handler)
    {
        this.handler = handler;

        versionText.text = version;
        playerIdText.text = pfid;
    }

    /// <summary>
    /// With no handler set, a click does nothing visible.
    /// </summary>
    private void SetResult(Result result, string couponTxt = null)
    {
        if (handler != null)
        {
            handler(result, couponTxt);
        }
    }

    private void OnRateButtonClicked()
    {
        SetResult(Result.Rate);
    }

    private void OnSupportButtonClicked()
    {
        SetResult(Result.Support);
    }

    private void OnCouponButtonClicked()
    {
        SetResult(Result.Coupon, couponText.text);
    }

    private void OnCloseButtonClicked()
    {
        Hide();
    }

    /// <summary>
    /// Escape works like the close button.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            OnCloseButtonClicked();
    }

    private void Awake()
    {
        rateButton.onClick.AddListener(OnRateButtonClicked);
        supportButton.onClick.AddListener(OnSupportButtonClicked);
        couponButton.onClick.AddListener(OnCouponButtonClicked);
        closeButton.onClick.AddListener(OnCloseButtonClicked);
    }
}
