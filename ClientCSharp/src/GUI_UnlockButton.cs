/*
 * Disables the button once at Start if its content is locked; it is not rechecked later.
 */
using UnityEngine;

public class GUI_UnlockButton : MonoBehaviour 
{
    [SerializeField]
    private UnlockManager.UnlockContent m_KeyType;
    [SerializeField]
    private XUIButton m_Button;

    private void Start()
    {
        if (UnlockManager.Instance.IsLocked(m_KeyType))
        {
            m_Button.isEnabled = false;
        }
    }
}
