/*
 * Initialize stores the handler, and Awake binds the six language buttons to SetResult, each
 * through a lambda holding its own Result. The close button only hides the popup, and so does
 * Escape, so the handler hears about language choices alone and never about a dismissal.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Language choice: each button reports its language to the handler and closes the popup.
/// </summary>
public class LangPopup : SimpleAnimatedPopup
{
    /// <summary>
    /// The string is always null; it is kept for the callers' two-argument handlers.
    /// </summary>
    public delegate void LangMenuHandler(Result result, string s);

    public enum Result
    {
        English,
        French,
        Italian,
        German,
        Spanish,
        Russian
    }

    [SerializeField]
    private Button englishButton;
    [SerializeField]
    private Button frenchButton;
    [SerializeField]
    private Button italianButton;
    [SerializeField]
    private Button germanButton;
    [SerializeField]
    private Button spanishButton;
    [SerializeField]
    private Button russianButton;
    [SerializeField]
    private Button closeButton;

    private LangMenuHandler handler;

    public void Initialize(LangMenuHandler handler)
    {
        this.handler = handler;
    }

    /// <summary>
    /// The popup is hidden before the handler runs, so it closes even when no handler was given or
    /// the handler throws.
    /// </summary>
    private void SetResult(Result result)
    {
        Hide();

        if (handler != null)
        {
            handler(result, null);
        }
    }

    private void OnCloseButtonClicked()
    {
        Hide();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            OnCloseButtonClicked();
    }

    /// <summary>
    /// Each lambda captures a constant enum value, so a button always reports the same language
    /// whatever state the popup is in.
    /// </summary>
    private void Awake()
    {
        englishButton.onClick.AddListener(() => SetResult(Result.English));
        frenchButton.onClick.AddListener(() => SetResult(Result.French));
        italianButton.onClick.AddListener(() => SetResult(Result.Italian));
        germanButton.onClick.AddListener(() => SetResult(Result.German));
        spanishButton.onClick.AddListener(() => SetResult(Result.Spanish));
        russianButton.onClick.AddListener(() => SetResult(Result.Russian));
        closeButton.onClick.AddListener(OnCloseButtonClicked);
    }
}
