/*
 * Exposes read-only the serialized RectTransforms that other code uses as parents for popups and
 * views.
 */
using UnityEngine;

public class RootView : MonoBehaviour
{
    [SerializeField]
    RectTransform popupContainer;
    [SerializeField]
    RectTransform viewContainer;

    public RectTransform PopupContainer
    {
        get {
            return popupContainer;
        }
    }

    public RectTransform ViewContainer
    {
        get {
            return viewContainer;
        }
    }
}
