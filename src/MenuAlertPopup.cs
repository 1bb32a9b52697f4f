using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu-styled alert with a title, a message and one OK button that closes it.
/// </summary>
public class MenuAlertPopup : SimpleAnimatedPopup
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text contextText;
    [SerializeField]
    private Button okButton;

    public void Initialize(string title, string context)
    {
        DiggerJConstants.Utilities.SetLocalizedText(titleText, title);
        DiggerJConstants.Utilities.SetLocalizedText(contextText, context);
    }

    private void OnOkButtonClicked()
    {
        Hide();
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
