/*
 * Shows and hides a tooltip panel for several kinds of content. Each Show overload activates the
 * GameObject, passes its argument to the serialized GUI_ToolTipBehaviour through Set, and then
 * DoShow offsets the container from the mouse and moves the panel to showPos. Hide moves the panel
 * to hidePos and deactivates it, but only while m_IsShowing is true, and the end delegates on
 * transitions 2 and 3 also clear that flag. Start has to run before Hide or DoShow because it
 * caches m_Panel.
 */
using System;
using UnityEngine;

public class GUI_ToolTipPanel : MonoBehaviour
{
	/// <summary>
	/// 道具提示类型
	/// </summary>
	[SerializeField]
	private ToolTipType m_Type;
	/// <summary>
	/// tooltip容器
	/// </summary>
	[SerializeField]
	private Transform m_ContainerTrans;
	public ToolTipType Type
	{
		get { return m_Type;}
		set { m_Type = value;}
	}
	public Transform Container
	{
		get { return m_ContainerTrans;}
	}
	/// <summary>
	/// 行为体
	/// </summary>
	[SerializeField]
	private GUI_ToolTipBehaviour m_Behaviour;
	/// <summary>
	/// panel
	/// </summary>
	private UIPanel m_Panel;
	
	void Awake()
	{
		
	}
	
	void Start()
	{
		m_Panel = this.GetComponent<UIPanel>();
		m_Panel.GetTransition(2).AddTransitionEndDelegate(OnHideEndDelegate);
		m_Panel.GetTransition(3).AddTransitionEndDelegate(OnHideEndDelegate);
		// Forcing the flag to true lets the guard in Hide pass, so the panel starts hidden and
		// inactive.
		m_IsShowing = true;
		Hide();
	}

	private static Vector3 showPos = Vector3.zero;
	private static Vector3 hidePos = new Vector3(130f, 70f, 0);
	
	public bool IsShowing
	{
		get { return m_IsShowing;}
	}
	bool m_IsShowing;
	
	float m_TimeShowed;
	
	SItemInfo m_Data;
	public SItemInfo Data
	{
		get { return m_Data;}
	}
	/// <summary>
	/// 多少秒后自动消失
	/// </summary>
	float m_TimeOutSeconds = 2.2f;
	public float TimeOutSeconds
	{
		get { return m_TimeOutSeconds;}
		set { m_TimeOutSeconds = value;}
	}
	void OnHideEndDelegate(EZTransition transition)
	{
		m_IsShowing = false;
	}
	/// <summary>
	/// 显示
	/// </summary>
	public void Show(SItemInfo itemInfo)
	{
		NGUITools.SetActive(this.gameObject, true);
		
		m_Behaviour.Set(itemInfo);
		
		DoShow();
	}
	
	public void Show(ShopItem itemInfo)
	{
		NGUITools.SetActive(this.gameObject, true);
		
		m_Behaviour.Set(itemInfo);
		
		DoShow();
	}
	
	public void Show(SPlayerDetailsInfo playerinfo)
	{
		NGUITools.SetActive(this.gameObject, true);
		m_Behaviour.Set(playerinfo);
		DoShow();
	}

	public void Show(string text)
	{
		NGUITools.SetActive(this.gameObject, true);
		m_Behaviour.Set(text);
		DoShow();
	}
	
	public void Show(int itemID)
	{
		NGUITools.SetActive(this.gameObject, true);
		
		m_Behaviour.Set(itemID);
		
		DoShow();
	}
	/// <summary>
	/// 隐藏
	/// </summary>
	public void Hide()
	{
		// A second call does nothing; if a transition end has already cleared the flag, the panel
		// is neither moved nor deactivated.
		if(m_IsShowing)
		{
			m_IsShowing = false;
			
			m_Panel.transform.localPosition = hidePos;
			NGUITools.SetActive(this.gameObject, false);
			
			m_TimeShowed = 0;
		}
	}
	/// <summary>
	/// 显示
	/// </summary>
	private void DoShow()
	{
		//下面是让提示框显示在落点处
		Vector3 ss = (Vector3)m_Behaviour.GetDimensions();
		float x = 0.0f;
		float y = 0.0f;
		// Shifts the container half its width toward the screen centre: with the mouse in the
		// right half, x = -ss.x/2, otherwise +ss.x/2. Screen.width/2 is integer division.
		if(Input.mousePosition.x > Screen.width/2)
		{
			x -= ss.x/2;
		}else{
			x += ss.x/2;
		}
		// The mouse height is divided by j before it is compared with ss.y. Example:
		// orthographicSize 160 gives j = 320. In the upper half, with mouse y 500 and ss.y 2,
		// 500/320 = 1.5625, so y = 0.4375. In the lower half, with mouse y 100 on a 640-high
		// screen, y = 2 - (2.3125 - 2) = 1.6875.
		float j = NGUICamera.mainCamera.orthographicSize*2;
		if(Input.mousePosition.y > Screen.height/2)
		{
			if(ss.y > Input.mousePosition.y/j)
			{
				y = ss.y-Input.mousePosition.y/j;
			}
		}else{
			y = ss.y;
			if(ss.y+Input.mousePosition.y/j > Screen.height/j)
			{
				y -= (ss.y+Input.mousePosition.y/j - Screen.height/j);
			}
		}
		//屏幕坐标转换为世界坐标
		Vector3 newPos = NGUICamera.mainCamera.ScreenToWorldPoint(new Vector3(x,y,0));
		newPos.z = 0;
		Container.localPosition = new Vector3(x,y,0);
		m_Panel.transform.localPosition = showPos;
		m_IsShowing = true;
		m_TimeShowed = 0;
	}
}
