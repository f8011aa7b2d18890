/*
 * Posts game events to the page hosting the Unity web player through
 * Application.ExternalCall("get_state", kind, nickname, value, value). The kind is 0 for crafting,
 * 1 for level-up, 2 for a purchase, 3 for PVE and 4 for a finished quest. Refresh destroys the
 * share buttons that do not belong to the current login type. A craft post is posted only after
 * the player confirms it in a simple popup; the item is held in m_CraftItem until then.
 */
using UnityEngine;

public class GUI_PostState : MonoBehaviour {

	/// <summary>
	/// Assigned in every Awake, so the last instance to wake is the one exposed.
	/// </summary>
	public static GUI_PostState Instance = null;
    [SerializeField]
    private System.Collections.Generic.List<GameObject> m_FaceBookButtons;
    [SerializeField]
    private System.Collections.Generic.List<GameObject> m_KongregateButtons;
    [SerializeField]
    private System.Collections.Generic.List<GameObject> m_SpicyWorldButtons;


    private SItemInfo m_CraftItem;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
    }

    /// <summary>
    /// Each list is destroyed unless it matches the login type. For example, a Facebook user keeps
    /// only m_FaceBookButtons.
    /// </summary>
    public void Refresh()
    {
        if (PlayerInfomation.Instance.LoginType != EUserType.USER_FACEBOOK)
        {
            foreach (GameObject go in m_FaceBookButtons)
                Object.Destroy(go);
        }

        if (PlayerInfomation.Instance.LoginType != EUserType.USER_KONGREGATE)
        {
            foreach (GameObject go in m_KongregateButtons)
                Object.Destroy(go);
        }

        if (PlayerInfomation.Instance.LoginType != EUserType.USER_SPICYWORLD)
        {
            foreach (GameObject go in m_SpicyWorldButtons)
                Object.Destroy(go);
        }
    }

    /// <summary>
    /// Login types other than the three listed get no popup, and m_CraftItem is left unchanged.
    /// </summary>
    public void PostCraftState(SItemInfo item)
    {
        switch (PlayerInfomation.Instance.LoginType)
        {
            case EUserType.USER_FACEBOOK:
                GUI_PopUpManager.Instance.ShowSimplePopup("Crafting Success!!", "Do you want to post this on facebook?", PostCraftDelegate);
                m_CraftItem = item;
                break;
            case EUserType.USER_KONGREGATE:
                GUI_PopUpManager.Instance.ShowSimplePopup("Crafting Success!!", "Do you want to post this on Kongregate?", PostCraftDelegate);
                m_CraftItem = item;
                break;
            case EUserType.USER_SPICYWORLD:
                GUI_PopUpManager.Instance.ShowSimplePopup("Crafting Success!!", "Do you want to post this on SpicyWorld?", PostCraftDelegate);
                m_CraftItem = item;
                break;
        }
    }

    public void PostLevelUpState(int prevLevel)
    {
        //type , username, level;
        Application.ExternalCall("get_state", 1, PlayerInfomation.Instance.NickName, PlayerInfomation.Instance.PreviousLevel, PlayerInfomation.Instance.Level);
    }

    public void PostBuyState(int itemID)
    {
        // Looks the item up by ID in ItemManager and posts its display name; the last value is 0.
        string itemName = ItemManager.Instance.Items[itemID].Name;
        Application.ExternalCall("get_state", 2, PlayerInfomation.Instance.NickName, itemName, 0);
    }

    public void PostPVEState()
    {
        // Nothing is posted when there is no room setting or its first map ID is missing from
        // LevelData.
        LevelData data = null;
        if (PlayerInfomation.Instance.RoomSetting != null)
        if (DataManager.Instance.LevelData.TryGetValue((int)PlayerInfomation.Instance.RoomSetting.mapIDs[0], out data))
        {
            Application.ExternalCall("get_state", 3, PlayerInfomation.Instance.NickName, data.ShowName, data.PVEDifficulty);
        }
    }

    public void PostQuestFinish(int questID)
    {
        Application.ExternalCall("get_state", 4, PlayerInfomation.Instance.NickName, DataManager.Instance.QuestData[questID].Name, 0);
    }

    void PostCraftDelegate(PopupEndResult res)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // popup closed after this component is gone does nothing.
        if (this == null) return;
        // Only OK posts; Cancel drops the craft post.
        if (res == PopupEndResult.Ok)
        {
            Application.ExternalCall("get_state", 0, PlayerInfomation.Instance.NickName, m_CraftItem.ID, m_CraftItem.level);
        }
    }
}
