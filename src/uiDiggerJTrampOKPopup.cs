using UnityEngine;
using UnityEngine.UI;

namespace uiDiggerJTramp
{
    /// <summary>
    /// "Not enough coins" popup: shows how many coins are missing; OK closes it.
    /// </summary>
    public class OKPopup : SimpleAnimatedPopup
    {
        [SerializeField]
        private Text coinsNeededText;
        [SerializeField]
        private Button okButton;

        /// <summary>
        /// title is the shortfall as text, e.g. "180" shows "180 more coins needed!".
        /// </summary>
        public void Init(string title)
        {
            DiggerJConstants.Utilities.SetLocalizedTextWithString(coinsNeededText, "more-coins-needed", title + " ", true);

            AudioManager.instance.PlaySound("UI_TextBubble_Foe_01");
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
}
