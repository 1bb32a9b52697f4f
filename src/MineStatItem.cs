/*
 * Fills one mine's statistics row. The label shows the mine number plus one, the amount text shows
 * the formatted number, and the suffix text carries the unit and is hidden when empty. A localized
 * per-second marker is appended to the amount when there is no suffix, and to the suffix
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class MineStatItem : MonoBehaviour
{
    [SerializeField] private Text mineIndexText;

    [SerializeField] private Text mineEarnedAmounText;

    [SerializeField] private Text mineEarnedAmounSuffixText;

    public void Initialize(int id, double amount)
    {
        DiggerJConstants.Utilities.SetLocalizedTextWithString(mineIndexText, "mine", " #" + (id + 1), false);


        mineEarnedAmounText.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(amount, false, true, 1000d));

        if (NumberUtils.GetNumberString(amount, false, false, 1e6) == string.Empty)
        {
            mineEarnedAmounSuffixText.gameObject.SetActive(false);
        }
        else
        {
            mineEarnedAmounSuffixText.gameObject.SetActive(true);
            mineEarnedAmounSuffixText.text = NumberUtils.GetNumberString(amount, true, false, 1000d);
        }

        Font tempFont = null;
        if (string.IsNullOrEmpty(mineEarnedAmounSuffixText.text))
        {
            mineEarnedAmounSuffixText.gameObject.SetActive(false);
            mineEarnedAmounText.text += "/" + Facade.I.Localization.GetWord("s-char", ref tempFont);
        }
        else
        {
            mineEarnedAmounSuffixText.text += "/" + Facade.I.Localization.GetWord("s-char", ref tempFont);
        }

        // GetWord fills tempFont through ref, and that font is assigned to the suffix text even
        // when the suffix is hidden.
        mineEarnedAmounSuffixText.font = tempFont;
    }
}
