/*
 * Shows a popup with terms, privacy and agree buttons and reports each press to one
 * caller-supplied handler. Awake wires the buttons. Initialize stores the handler, which is read
 * at click time. Terms and Privacy leave the popup open, while Agree notifies and then calls Hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPrivacyPopup : SimpleAnimatedPopup
{
    public delegate void ConfirmPrivacyHandler(Result result);

    public enum Result
    {
        Terms,
        Privacy,
        Agree
    }

    [SerializeField] private Button termsButton;

    [SerializeField] private Button privacyButton;

    [SerializeField] private Button agreeButton;

    private ConfirmPrivacyHandler confirmPrivacyHandler;

    public void Initialize(ConfirmPrivacyHandler confirmPrivacyHandler)
    {
        this.confirmPrivacyHandler = confirmPrivacyHandler;
    }

    private void SetResult(Result result)
    {
        // A click before Initialize, or after Initialize with null, drops the result silently.
        if (confirmPrivacyHandler != null)
        {
            confirmPrivacyHandler(result);
        }
    }

    private void OnTermsButtonClicked()
    {
        SetResult(Result.Terms);
    }

    private void OnPrivacyButtonClicked()
    {
        SetResult(Result.Privacy);
    }

    private void OnAgreeButtonClicked()
    {
        SetResult(Result.Agree);
        Hide();
    }

    private void Awake()
    {
        agreeButton.onClick.AddListener(OnAgreeButtonClicked);
        privacyButton.onClick.AddListener(OnPrivacyButtonClicked);
        termsButton.onClick.AddListener(OnTermsButtonClicked);
    }
}
