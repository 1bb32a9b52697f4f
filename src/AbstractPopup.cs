/*
 * Base popup whose animation hooks return null by default; Hide passes itself to
 * Facade.I.Popups.HidePopup.
 */
using UnityEngine;

public class AbstractPopup : MonoBehaviour
{
    public virtual YieldInstruction AnimateIn()
    {
        return null;
    }

    public virtual YieldInstruction AnimateOut()
    {
        return null;
    }

    protected void Hide()
    {
        Facade.I.Popups.HidePopup(this);
    }
}
