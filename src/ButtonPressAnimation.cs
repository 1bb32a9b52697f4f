/*
 * Gives the Button on this object a press feel. Pointer down scales it to 0.9 over 0.15 s, pointer
 * up restores 1, and a click plays a sound, each only while the Button is interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonPressAnimation : EventTrigger
{
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (gameObject.GetComponent<Button>().interactable)
            transform.DOScale(0.9f, 0.15f);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (gameObject.GetComponent<Button>().interactable)
            transform.DOScale(1f, 0.15f);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (gameObject.GetComponent<Button>().interactable)
            AudioManager.instance.PlaySound("UI_Click_01");
    }
}
