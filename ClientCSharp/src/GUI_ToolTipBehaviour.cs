using UnityEngine;

/// <summary>
/// Base of the tooltip bodies (item, treasure, weapon, character, text). GUI_ToolTipPanel hands the
/// pointed-at thing to one of the Set overloads and asks GetDimensions for the size the box needs on
/// screen. Each body overrides the overloads for the data it can show; the others leave the body as
/// it is. Not abstract, so a panel without a body of its own still has one that shows nothing.
/// </summary>
public class GUI_ToolTipBehaviour : MonoBehaviour
{
	public virtual void Set(SItemInfo itemInfo)
	{
	}

	public virtual void Set(ShopItem itemInfo)
	{
	}

	public virtual void Set(SPlayerDetailsInfo playerInfo)
	{
	}

	public virtual void Set(int itemID)
	{
	}

	public virtual void Set(string text)
	{
	}

	/// <summary>
	/// Width and height of the box in world units. A body that knows no background has no extent,
	/// so the panel opens it right at the pointer.
	/// </summary>
	public virtual Vector2 GetDimensions()
	{
		return Vector2.zero;
	}
}
