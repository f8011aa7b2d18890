/*
 * Deactivates the chosen component once at Start if its content is locked; it is not rechecked
 * later.
 */
using UnityEngine;

public class GUI_UnlockComponent : MonoBehaviour 
{
    [SerializeField]
    private UnlockManager.UnlockContent m_KeyType;
    [SerializeField]
    private Component m_Component;

    private void Start()
    {
        if (UnlockManager.Instance.IsLocked(m_KeyType))
        {
            m_Component.active = false;
        }
    }
}
