/*
 * A top-up list row holding a price and a label; clicking its button sends both to the dialog's
 * Charge.
 */
using UnityEngine;

public class GUI_ChargeListItem : MonoBehaviour
{
    public NGUILabel mText;
    public XUIButton mButton;

    private float mPrice;

    public float price
    {
        get { return mPrice; }
        set { mPrice = value; }
    }

    public string text
    {
        get { return mText.text; }
        set { mText.text = value; }
    }

    void Start()
    {
        if (mButton)
        {
            mButton.AddClickDelegate(OnChoose);
        }
    }

    void OnChoose(GameObject obj)
    {
        GUI_Charge.instance.Charge(price, text);
    }
}
