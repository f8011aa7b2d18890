/*
 * Defines the clan badge. ClanColor holds an 18-entry palette, and GUI_ClanIcon stores a badge as
 * one int: background index in bits 16-23, color index in bits 8-15, symbol index in bits 0-7.
 * Every setter rebuilds the packed value and goes through Set, which reloads the background, frame
 * and symbol textures and tints the background from the palette.
 */
using UnityEngine;

public class ClanColor
{
	/// <summary>
	/// Indexed by the badge's color byte, so valid color indices run 0 to 17.
	/// </summary>
	public static Color[] color = 
	{
		new Color()
	    {
			r = 151f/255,
			g = 6f/255,
			b = 20f/255,
			a = 1f
		},
		new Color()
	    {
			r = 190f/255,
			g = 47f/255,
			b = 22f/255,
			a = 1f
		},
		new Color()
		{
			r = 214f/255,
			g = 123f/255,
			b = 30f/255,
			a = 1f
		},
		new Color()
		{
			r = 67f/255,
			g = 32f/255,
			b = 67f/255,
			a = 1f
		},
		new Color()
		{
			r = 157f/255,
			g = 91f/255,
			b = 9f/255,
			a = 1f
		},
		new Color()
		{
			r = 144f/255,
			g = 124f/255,
			b = 0,
			a = 1f
		},
		new Color()
		{
			r = 203f/255,
			g = 141f/255,
			b = 0,
			a = 1f
		},
		new Color()
		{
			r = 4f/255,
			g = 91f/255,
			b = 24f/255,
			a = 1f
		},
		new Color()
		{
			r = 104f/255,
			g = 130f/255,
			b = 0,
			a = 1f
		},
		new Color()
		{
			r = 13f/255,
			g = 144f/255,
			b = 54f/255,
			a = 1f
		},
		new Color()
		{
			r = 32f/255,
			g = 68f/255,
			b = 118f/255,
			a = 1f
		},
		new Color()
		{
			r = 0,
			g = 106f/255,
			b = 208f/255,
			a = 1f
		},
		new Color()
		{
			r = 8f/255,
			g = 140f/255,
			b = 167f/255,
			a = 1f
		},
		new Color()
		{
			r = 89f/255,
			g = 69f/255,
			b = 154f/255,
			a = 1f
		},
		new Color()
		{
			r = 146f/255,
			g = 35f/255,
			b = 199f/255,
			a = 1f
		},
		new Color()
		{
			r = 146f/255,
			g = 55f/255,
			b = 88f/255,
			a = 1f
		},
		new Color()
		{
			r = 83f/255,
			g = 83f/255,
			b = 83f/255,
			a = 1f
		},
		new Color()
		{
			r = 000f/255,
			g = 000f/255,
			b = 000f/255,
			a = 1f
		}
	};
}

public class GUI_ClanIcon : MonoBehaviour
{	
	[SerializeField]
	private NGUITexture m_Bg;
	
	[SerializeField]
	private NGUITexture m_Frame;
	
	[SerializeField]
	private NGUITexture m_Icon;
	
	public int BGIndex;
	
	public int ColorIndex = 0;
	
	public int IconIndex;
	
	int m_Value;
	
	public int Value{
		get
		{
			return m_Value;
		}
		
		set
		{
			Set( value );
		}
	}
	
	/// <summary>
	/// Textures load in coroutines, so images appear after Set returns; the frame reuses the
	/// background index.
	/// </summary>
	public void Set(int _value)
	{
		m_Value = _value;
	
		m_Bg.enabled = true;
		m_Frame.enabled = true;
		m_Icon.enabled = true;
		
		gameObject.SetActiveRecursively(true);
		
		StartCoroutine(IconManager.LoadIcon("Clan_Icon_BG"+GetBGIndex(),m_Bg));
		m_Bg.color = ClanColor.color[GetColor()];
		
		StartCoroutine(IconManager.LoadIcon("Clan_Icon_Frame"+GetBGIndex(),m_Frame));
		
		StartCoroutine(IconManager.LoadIcon("Clan_Icon"+GetIconIndex(),m_Icon));		
	}
	
	/// <summary>
	/// Each part must fit in a byte or it spills into the next field: Set(3,5,12) packs 3&lt;&lt;16
	/// + 5&lt;&lt;8 + 12 = 197900.
	/// </summary>
	public void Set(int bgindex,int color,int iconindex)
	{
		Set((bgindex<<16)+(color<<8)+iconindex);
	}
	
	/// <summary>
	/// Masks out the old byte and ORs in the new one, then assigns Value so the textures reload.
	/// </summary>
	public void SetBG(int value)
	{
		Value = (m_Value&0x0000ffff)|(value<<16);
	}
	
	public void SetColor(int value)
	{
		Value = (m_Value&0x00ff00ff)|(value<<8);
	}
	
	public void SetIcon(int value)
	{
		Value = (m_Value&0x00ffff00)|value;
	}
	
	public void Hide()
	{
		// -1 marks a hidden badge; the textures are disabled, not unloaded.
		m_Value = -1;
		m_Bg.enabled = false;
		m_Frame.enabled = false;
		m_Icon.enabled = false;
	}
	
	int GetBGIndex()
	{
		return (m_Value&0x00ff0000)>> 16;
	}

	int GetColor()
	{
		return (m_Value&0x0000ff00)>>8;
	}

	int GetIconIndex()
	{
		return (m_Value&0x000000ff);
	}
}
