/*
 * Keeps a UI Text showing the localized word for its key in the localization service's font,
 * refreshing once in Awake and again on each language change while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour
{
    #region inspector
    [SerializeField] string wordKey;
    #endregion

    #region private members
    Text textComponent;
    #endregion
    #region monobehaviour
    void Awake()
    {
        textComponent = GetComponent<Text>();
        SetText();
    }
    void SetText()
    {
        var font = textComponent.font;
        // The current font is passed by reference to GetWord, but the component's font is then set
        // from GetFont regardless.
        textComponent.text = Facade.I.Localization.GetWord(wordKey, ref font);
        textComponent.font = Facade.I.Localization.GetFont();
    }
    void OnLocalizationChanged(LocalizationService.Language language)
    {
        SetText();
    }

    void OnEnable()
    {
        Facade.I.Localization.LocalizationChanged += OnLocalizationChanged;
    }

    void OnDisable()
    {
        Facade.I.Localization.LocalizationChanged -= OnLocalizationChanged;
    }
    #endregion
}
