/*
 * Shows a message with a custom OK label and plays a sound when initialized; on OK it calls the
 * optional handler and then hides itself.
 */
using PlayFab;
using UnityEngine;
using UnityEngine.UI;

public class OKPopup : SimpleAnimatedPopup
{
    public delegate void OKPopupHandler(Result result);
    
    public enum Result
    {
        OK
    }

    [SerializeField]
    private Text alertText;
    [SerializeField]
    private Text okayText;
    [SerializeField]
    private Button okayButton;

    private OKPopupHandler handler;
    
    public void Initialize(string text, OKPopupHandler handler, string okText)
    {
        this.handler = handler;
        alertText.text = text;
        okayText.text = okText;
        
        AudioManager.instance.PlaySound("UI_TextBubble_Foe_01");
    }

    private void OnOkayButtonClicked()
    {
        setResult(Result.OK);
    }
    
    /// <summary>
    /// The handler is called before Hide; with no handler, the popup only hides.
    /// </summary>
    private void setResult(Result result)
    {
        if (handler != null)
            handler(result);
        
        Hide();
    }

    private void Awake()
    {
        okayButton.onClick.AddListener(OnOkayButtonClicked);
    }
}
