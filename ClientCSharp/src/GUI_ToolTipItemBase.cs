/*
 * Shared base for item tooltips: it sizes the background to the detail label, reports the
 * background's world scale as the tooltip size, tests item flag bits and formats remaining rental
 * time.
 */
using UnityEngine;

public class GUI_ToolTipItemBase : GUI_ToolTipBehaviour 
{
	[SerializeField]
	protected Transform m_BG;
	[SerializeField]
	protected Transform m_bottomInfo;
	
	[SerializeField]
	protected NGUILabel m_DetailInfo;

	public override UnityEngine.Vector2 GetDimensions()
	{
		return (new Vector2(m_BG.lossyScale.x, m_BG.lossyScale.y)); 
	}
	
	/// <summary>
	/// The height grows with the text, e.g. relativeSize.y 3 and fontSize 20 on base 490 give a y
	/// scale of 550, and the bottom block moves to y -550.
	/// </summary>
	protected void UpdateSize(float baseSize)
	{
		if (m_BG != null)
		{
			float h = m_DetailInfo.relativeSize.y * m_DetailInfo.fontSize;
			Vector3 localScale = m_BG.localScale;
			localScale.y = baseSize + h;
			m_BG.localScale = localScale;
			
			if(m_bottomInfo != null)
			{
				Vector3 pos = m_bottomInfo.localPosition;
				pos.y = -localScale.y;
				m_bottomInfo.localPosition = pos;
			}
		}
	}

	protected bool CheckItemFlag(ushort itemflag, ItemFlag flag)
	{
		return (itemflag & (ushort)flag) > 0;
	}

	/// <summary>
	/// Days appear only when positive, and hours when days or hours are nonzero, e.g. "1D 0H 5M" or
	/// "12M". A non-positive span gives the timeout text.
	/// </summary>
	protected string GetLeftTimeString(System.Int64 validTime)
	{
		System.TimeSpan leftTime = SyncTime.GetLeftTime(validTime);
		if(leftTime.TotalSeconds > 0){
			string ttStr = leftTime.Days > 0 ? leftTime.Days.ToString() + "D " : string.Empty;
			ttStr += leftTime.Days == 0 && leftTime.Hours == 0? string.Empty : leftTime.Hours.ToString() + "H ";
			ttStr += leftTime.Minutes.ToString() + "M";
			return string.Format(Localization.instance.Get("Tip_TimeLeft"), ttStr);
		}
		return Localization.instance.Get("Tip_TimeOut");
	}
}
