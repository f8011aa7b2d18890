/*
 * Colours a sprite text to match the radio button on the same object. It uses the active colour
 * while the button's value is set and the normal colour otherwise. It switches to the hover colour
 * while the mouse is over it, unless hover effects are off or the control is disabled.
 */
using UnityEngine;

public class ButtonTextColor : MonoBehaviour
{
	[SerializeField]
	private Color mNormalColor;

	[SerializeField]
	private Color mHoverColor;

	[SerializeField]
	private Color mActiveColor;

	[SerializeField]
	private SpriteText mText;

	private UIRadioBtn mRadioBtn;

	private void Start()
	{
		// A UIRadioBtn must be on this same GameObject, because every handler below reads
		// mRadioBtn.
		mRadioBtn = base.gameObject.GetComponent<UIRadioBtn>();
		mRadioBtn.AddValueChangedDelegate(OnValueChange);
		if (mRadioBtn.Value)
		{
			mText.SetColor(mActiveColor);
		}
		else
		{
			mText.SetColor(mNormalColor);
		}
	}

	private void OnMouseEnter()
	{
		if (!(mRadioBtn.disableHoverEffect || !mRadioBtn.controlIsEnabled))
		{
			mText.SetColor(mHoverColor);
		}
	}

	private void OnMouseExit()
	{
		// Leaving restores the colour from the button's value, whether or not the hover colour was
		// applied on enter.
		if (mRadioBtn.Value)
		{
			mText.SetColor(mActiveColor);
		}
		else
		{
			mText.SetColor(mNormalColor);
		}
	}

	private void OnValueChange(IUIObject obj)
	{
		if (mRadioBtn.Value)
		{
			mText.SetColor(mActiveColor);
		}
		else
		{
			mText.SetColor(mNormalColor);
		}
	}
}
