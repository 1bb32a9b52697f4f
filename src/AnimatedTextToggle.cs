using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On/off switch. A tap flips the value; SetValue raises ToggleValueChangedEvent every time, so a
/// listener subscribed first also receives the initial state. The label shows the "on" or "off"
/// word when the localisation has one, and is left as it is otherwise.
/// </summary>
public class AnimatedTextToggle : MonoBehaviour
{
    [SerializeField] Button button;
    [SerializeField] Text label;

    bool isOn;

    public event Action<bool> ToggleValueChangedEvent;

    void Awake()
    {
        button.onClick.AddListener(OnButtonClicked);
    }

    void OnButtonClicked()
    {
        SetValue(!isOn);
    }

    public void SetValue(bool isOn)
    {
        this.isOn = isOn;

        string key = isOn ? "on" : "off";
        if (Facade.I.Localization.HasWord(key))
        {
            Font font = label.font;
            label.text = Facade.I.Localization.GetWord(key, ref font);
        }

        if (ToggleValueChangedEvent != null)
        {
            ToggleValueChangedEvent(isOn);
        }
    }
}
