/*
 * Writes the string into the detail label, runs the base Set, then calls UpdateSize(50).
 */
using UnityEngine;

public class GUI_ToolTipText : GUI_ToolTipItemBase
{
	public override void Set(string text)
	{
		m_DetailInfo.text = text;
		base.Set(text);
		UpdateSize(50);
	}
}
