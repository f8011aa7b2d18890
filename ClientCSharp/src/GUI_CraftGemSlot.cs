/*
 * Shows one gem requirement in a crafting slot: the needed and owned amounts, a colour and a tick
 * picture. It sets isReady when the owned amount covers the need. A need of zero disables the
 * slot, which still counts as ready.
 */
using UnityEngine;

public class GUI_CraftGemSlot : MonoBehaviour
{
    [SerializeField]
    protected NGUILabel m_NeededText;
    [SerializeField]
    protected NGUILabel m_CurrentText;
    [SerializeField]
    protected NGUISprite m_NeedBg;
    [SerializeField]
    protected XUIButton m_BuyBtn;
    [SerializeField]
    protected NGUISprite m_DisablePicture;
    [SerializeField]
    protected NGUISprite m_OKPicture;

    protected int m_NeedAmount;

    public bool isReady { get; private set; }

    void Start()
    {
    }

    public void Set(int neededAmount, int currentAmount)
    {
        m_NeedAmount = neededAmount;
        if (neededAmount == 0)
        {
            Disable();
            return;
        }
        m_DisablePicture.enabled = false;
        m_NeedBg.enabled = true;
        if (m_BuyBtn != null)
            m_BuyBtn.isEnabled = true;

        m_NeededText.text = Localization.instance.Get("Craft_Need") + neededAmount;
        m_CurrentText.text = currentAmount.ToString();

        // Example: need 3 and have 2 gives red text, no tick and isReady false; need 3 and have 3
        // gives green text and ready.
        if (neededAmount > currentAmount)
        {
            m_OKPicture.enabled = false;
            m_NeededText.color = Color.red;
            isReady = false;
        }
        else
        {
            m_OKPicture.enabled = true;
            m_NeededText.color = Color.green;
            isReady = true;
        }

        // A need of -1 never exceeds an amount of zero or more, so the slot is ready with the tick
        // shown, and its text is drawn white instead of green.
        if (neededAmount == -1)
            m_NeededText.color = Color.white;
    }

    public virtual void Disable()
    {
        m_NeededText.text = string.Empty;
        m_NeedBg.enabled = false;
        m_CurrentText.text = string.Empty;
        if (m_BuyBtn != null)
            m_BuyBtn.isEnabled = false;
        m_DisablePicture.enabled = true;
        m_OKPicture.enabled = false;
        isReady = true;
    }
}
