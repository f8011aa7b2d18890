/*
 * Tracks the gems dropped onto one equip slot. Drag-and-drop events arrive through OnEZDragDrop,
 * and only the Dropped event is handled. Only one specific gem item ID is accepted. Each accepted
 * item is recorded in a list, and the summed counts of that list drive both the count label and
 * the icon's z position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUI_SpecialGemEquipSlot : MonoBehaviour {

	[SerializeField] private UIButton m_Icon;
	[SerializeField] private SpriteText m_GemCountText;

	/// <summary>
	/// Item infos accepted by this slot. GetTotalGemCount sums their count fields.
	/// </summary>
	private List<SItemInfo> m_AddedGemList = new List<SItemInfo>();

	void Start () {
		
	}
	
	/// <summary>
	/// Dispatch point for EZ GUI drag-drop events. Every event except Dropped is ignored.
	/// </summary>
	public void OnEZDragDrop(EZDragDropParams parms) {
		EZDragDropEvent evt = parms.evt;
		switch (evt) {
			case EZDragDropEvent.Dropped:
			HandleDroppedCase(parms);
			break;
			default:
			break;
		}
	}

	/// <summary>
	/// Sums count over every recorded entry. For example, entries with counts 3 and 2 give 5, and
	/// an empty list gives 0.
	/// </summary>
	public int GetTotalGemCount() {
		int result = 0;
		foreach(var item in this.m_AddedGemList) {
			result	+= item.count;
		}
		return result;
	}


	private void HandleDroppedCase(EZDragDropParams parms) {
		LogManager.Log_Debug(parms.dragObj.name + " was dropped!");
		GUI_DraggableItem dragItem = parms.dragObj.gameObject.GetComponent<GUI_DraggableItem>();
		ItemType type = dragItem.ItemType;
		
		// Only a GEM-typed item with this exact ID is accepted. Any other drop only produces the
		// debug log line.
		if (type == ItemType.GEM && dragItem.ItemInfo.ID == 600007) {
			// A new item info is appended. Dropping one already in the list clears the list and
			// keeps only that one, so it is not counted twice.
			if (!this.m_AddedGemList.Contains(dragItem.ItemInfo)) {
				this.m_AddedGemList.Add(dragItem.ItemInfo);
			} else {
				this.m_AddedGemList.Clear();
				this.m_AddedGemList.Add(dragItem.ItemInfo);
			}

			int count = GetTotalGemCount();
			m_GemCountText.Text = count.ToString();

			// With gems present the icon sits at z -0.2; otherwise it is pushed back to z 10.
			if (count > 0) {
				this.m_Icon.transform.localPosition	= new Vector3(0.0f, 0.0f, -0.2f);
			} else {
				this.m_Icon.transform.localPosition	= new Vector3(0.0f, 0.0f, 10.0f);
			}
		}
	}
}
