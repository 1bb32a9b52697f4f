/*
 * Shows a message with one or two buttons and one of three character images, and reports each
 * button click as a Result to the caller's handler. Awake wires the buttons and Initialize sets
 * the texts, images and handler. A one-button popup hides itself after reporting, while a
 * two-choice popup stays open after either click. Escape acts like the first button.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertPopup : SimpleAnimatedPopup
{
    public delegate void AlertPopupHandler(Result result);

    public enum Result
    {
        OK,
        OK2,
    }

    [SerializeField] Text alertText;
    [SerializeField] Text okayText;
    [SerializeField] Text okayText2;
    [SerializeField] Button okayButton;
    [SerializeField] Button okayButton2;
    [SerializeField] GameObject trumpCrying;
    [SerializeField] GameObject trumpAngry;
    [SerializeField] GameObject trumpFYou;

    private bool choicePopup;
    private AlertPopupHandler handler;

    /// <summary>
    /// trumpLevel 0, 1 or 2 shows exactly one of the three images, and any other value hides all
    /// three. With preLocalized true, the message is written as given.
    /// </summary>
    public void Initialize(string text, AlertPopupHandler handler, string okText, string okText2 = null, int trumpLevel = 0, bool preLocalized = false)
    {
        this.handler = handler;

        //localize if not already localized
        if(!preLocalized)
            DiggerJConstants.Utilities.SetLocalizedText(this.alertText, text);
        else
            this.alertText.text = text;
        
        DiggerJConstants.Utilities.SetLocalizedText(this.okayText, okText);
        if (okText2 != null)
        {
            DiggerJConstants.Utilities.SetLocalizedText(this.okayText2, okText2);
        }

        this.trumpAngry.SetActive(trumpLevel == 0);
        this.trumpCrying.SetActive(trumpLevel == 1);
        this.trumpFYou.SetActive(trumpLevel == 2);

        AudioManager.instance.PlaySound("UI_TextBubble_Foe_01");

        // A null okText2 hides the second button and leaves choicePopup false, so the popup hides
        // itself after reporting.
        if (okText2 == null)
        {
            okayButton2.gameObject.SetActive(false);
        }
        else
        {
            this.choicePopup = true;
        }
    }

    private void OnOkayButtonClicked()
    {
        this.setResult(Result.OK);
    }

    private void OnOkay2ButtonClicked()
    {
        this.setResult(Result.OK2);
    }

    private void setResult(Result result)
    {

        if (this.handler != null)
        {
            // The handler runs before Hide, so it sees the popup still shown.
            this.handler(result);
        }

        if(!this.choicePopup)
            Hide();
    }

    private void Update()
    {
        // On a two-choice popup, Escape reports OK but, like a click, does not hide it.
        if (Input.GetKeyDown(KeyCode.Escape))
            OnOkayButtonClicked();
    }

    private void Awake()
    {
        this.okayButton.onClick.AddListener(OnOkayButtonClicked);
        this.okayButton2.onClick.AddListener(OnOkay2ButtonClicked);
    }
}
