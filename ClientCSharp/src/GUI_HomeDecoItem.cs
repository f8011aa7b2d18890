/*
 * Holds a placed home item's data and its pending position, and turns on dragging when asked. A
 * drop inside the room records the new 16-bit position for ApplyChange to send. A drop outside the
 * room unequips the item and destroys its icon.
 */
using UnityEngine;

public class GUI_HomeDecoItem : MonoBehaviour 
{
	public SItemInfo ItemInfo
	{
		get;
		set;
	}
	
	public Vector2 screenPosition = Vector2.zero;

	void Start () 
	{
	}

	public void SetPosition()
	{
		// Uses the same encoding as new drops on the display, so x = 0 stores 32767.
		screenPosition.x = (ushort)(this.transform.localPosition.x/28f*65535f+32767f);
		screenPosition.y = (ushort)(this.transform.localPosition.y/21f*65535f+32767f);
		LogManager.Log_Debug( screenPosition.ToString() );
	}
	
	public void EnableDrag()
	{
		gameObject.GetComponent<UIPicture>().isDraggable = true;
		gameObject.GetComponent<UIPicture>().AddDragDropDelegate(this.DragDelegate);
		gameObject.GetComponent<BoxCollider>().enabled = true;
		gameObject.GetComponent<BoxCollider>().size = Vector3.one * 2.6f;
	}

	void DragDelegate(EZDragDropParams param)
	{
		if (param.evt == EZDragDropEvent.Dropped)
		{
			Vector3 localPos = this.transform.localPosition;
			LogManager.Log_Warn(localPos.ToString());
			// The bounds are strict and shrink by 1.4 per size unit, so a size-2 item must end
			// within |x| < 11.2 and |y| < 7.7.
			if (System.Math.Abs(localPos.x) < 14f-1.4f*ItemManager.Instance.DecoItems[ItemInfo.ID].Size && System.Math.Abs(localPos.y) < 10.5f-1.4f*ItemManager.Instance.DecoItems[ItemInfo.ID].Size)
			{
				//	in range
				param.dragObj.DropHandled = true;
				SetPosition();
			}
			else
			{
				//	out of range
				param.dragObj.DropHandled = true;
				CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UnequipHomeItem((byte)ItemInfo.slot, (byte)BODY_POSITION.PACK1, 65535));
				GameObject.Destroy(gameObject);
			}
		}
	}
}
