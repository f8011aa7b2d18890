/*
 * Shows a weapon item's icon, loaded asynchronously from the item's own bundle or from a skin
 * bundle; MakeEmpty hides it.
 */
using UnityEngine;

public class GUI_IngameWeaponItem : MonoBehaviour
{
    [SerializeField]
    private UIPicture    m_Icon;
    
    private ItemData    m_ItemData;

    public void Set(WeaponBase wp, ItemData data)
    {
        if(data.Type == 1)
            m_ItemData         = data;
        else
            LogManager.Log_Error("Wrong type supplied.");

        m_Icon.Hide(false);
        // Skin numbers are 1-based; for example SubType 3 with skin 2 uses table key 301 and
        // BundleNames[1].
        if (wp.WeaponSkin == 0 || wp.WeaponData.Epic != 0) {
            StartCoroutine(IconManager.LoadIcon(data.BundleName, m_Icon.gameObject));
        }
        else {
            StartCoroutine(IconManager.LoadIcon(DataManager.Instance.WpSpecBundleData[data.SubType*100+1].BundleNames[wp.WeaponSkin-1], m_Icon.gameObject));
        }
        return;
    }

    public void MakeEmpty()
    {
        m_Icon.Hide(true);
    }
}
