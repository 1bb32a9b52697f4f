/*
 * Shows or hides one character object and records the requested state, first pulling any positive
 * local x offset back to zero while keeping y and z.
 */
using UnityEngine;

public class CharParentController : MonoBehaviour
{
    [SerializeField]  GameObject m_TrumpCharParent;
    bool _isCharacterActive;
    public bool IsCharacterActive => _isCharacterActive;
    public void SetCharacterActive(bool active)
    {
        if (m_TrumpCharParent.transform.localPosition.x > 0)
        {
            m_TrumpCharParent.transform.localPosition = new Vector3(0, m_TrumpCharParent.transform.localPosition.y, m_TrumpCharParent.transform.localPosition.z);
        }
        _isCharacterActive = active;
        // SetActive is skipped when the object's hierarchy state already matches the request.
        if (m_TrumpCharParent.activeInHierarchy == active)
            return;

        m_TrumpCharParent.SetActive(active);
    }
}
