using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On/off switch. A tap flips the value; SetValue raises ToggleValueChangedEvent every time, so a
/// listener subscribed first also receives the initial state. The label shows the "on" or "off"
/// word.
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

        Font font = label.font;
        label.text = Facade.I.Localization.GetWord(isOn ? "on" : "off", ref font);

        if (ToggleValueChangedEvent != null)
        {
            ToggleValueChangedEvent(isOn);
        }
    }
}
