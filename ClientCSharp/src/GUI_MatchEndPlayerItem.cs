/*
 * Shows one player's entry on the match end screen: name, team button state, room decoration and a
 * 3D avatar model. Set looks the player up by name and falls back to MakeEmpty when the player is
 * unknown, while SetMyPlayer fills the entry from the local player's data. LoadModel caches the
 * last avatar, weapon, set, wing and lose values, so a repeat call with the same look reuses the
 * loaded model. MakeEmpty hides the model by moving its holder to z -1000, and LoadModel brings it
 * back to z -2.
 */
using UnityEngine;
public class GUI_MatchEndPlayerItem : MonoBehaviour
{
	[SerializeField]
	private NGUILabel m_NameText;
	[SerializeField]
	private Transform m_ModelHolder;
	[SerializeField]
	private GUI_HomeDecoDisplay m_RoomDeco;
	private UIButton m_Button;
	private bool m_Lose;
	private bool m_PrevLose;
	/// <summary>
	/// These start at -1 so the first LoadModel call always loads a model.
	/// </summary>
	private int m_PeviousAvatarId = -1;
	private int m_PrevWeaponID = -1;
	private int m_PrevSetID = -1;
	private int m_PrevWingID = -1;
	private void Awake()
	{
		this.m_Button = base.GetComponent<UIButton>();
		// The button does not respond to input; it is used only for its visual state.
		this.m_Button.controlIsEnabled = false;
	}
	public void Set(string playerName, bool isReady, int teamID, bool isLose)
	{
		SRoomPlayerInfo roomPlayerInfo = PlayerInfomation.Instance.GetRoomPlayerInfo(playerName);
		if (roomPlayerInfo == null)
		{
			this.MakeEmpty();
			return;
		}
		this.m_Button.Hide(false);
		// Team 0 gives state 3 and team 1 gives state 1, the same state SetMyPlayer uses for the
		// local player.
		this.m_Button.SetState(3 - teamID * 2);
		this.m_NameText.text = playerName;
		this.m_RoomDeco.ApplySetting(PlayerInfomation.Instance.GetRoomPlayerDecoInfo(playerName));
		this.LoadModel(roomPlayerInfo.avatar, roomPlayerInfo.mainweapon, isLose, roomPlayerInfo.simpleEquipmentlist);
	}
	public void SetMyPlayer()
	{
		this.m_Button.Hide(false);
		this.m_Button.SetState(1);
		this.m_NameText.text = PlayerInfomation.Instance.NickName;
		this.m_RoomDeco.MakeEmpty();
		this.LoadModel(PlayerInfomation.Instance.CharacterType, PlayerInfomation.Instance.MainWeaponId, false, null);
	}
	public void MakeEmpty()
	{
		this.m_Button.Hide(true);
		this.m_NameText.text = string.Empty;
		this.m_RoomDeco.MakeEmpty();
		this.m_ModelHolder.position = new Vector3(this.m_ModelHolder.position.x, this.m_ModelHolder.position.y, -1000f);
	}
	private void LoadModel(int avatarId, int weaponId, bool lose, vectorPlayerSimpleEquipment equiplist)
	{
		this.m_Lose = lose;
		// Set and wing IDs come from the equipment list, which SetMyPlayer passes as null.
		int setId = GUI_AvatarModelManager.Instance.CalculateSetID(equiplist);
		int wingID = GUI_AvatarModelManager.Instance.GetWingID(equiplist);
		// Reloads only when avatar, weapon, set, wing, lose flag or a missing model changed; otherwise the
		// existing child is reused and the callback is called directly.
		if (this.m_PeviousAvatarId != avatarId || weaponId != this.m_PrevWeaponID || setId != this.m_PrevSetID || wingID != this.m_PrevWingID || lose != this.m_PrevLose || this.m_ModelHolder.childCount == 0)
		{
			GUI_AvatarModelManager.Instance.LoadAvatarModel(GUI_AvatarModelManager.Instance.AvatarNames[avatarId], this.m_ModelHolder, lose, new On_AvatarLoadedDelegate(this.On_AvatarLoadedDelegate), equiplist);
			this.m_PeviousAvatarId = avatarId;
			this.m_PrevWeaponID = weaponId;
			this.m_PrevSetID = setId;
			this.m_PrevWingID = wingID;
			this.m_PrevLose = lose;
		}
		else
		{
			this.On_AvatarLoadedDelegate(this.m_ModelHolder.gameObject);
		}
		this.m_ModelHolder.position = new Vector3(this.m_ModelHolder.position.x, this.m_ModelHolder.position.y, -2f);
	}
	private void On_AvatarLoadedDelegate(GameObject loadedAvatar)
	{
		// Unity's overloaded bool test is false for a destroyed component, so a callback arriving
		// after destruction does nothing.
		if (!this)
		{
			return;
		}
		this.m_Lose = false;
	}
}
