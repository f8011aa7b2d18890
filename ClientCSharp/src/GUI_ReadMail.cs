/*
 * Shows one mail in the read panel and lets the player claim its attached money and items. Set
 * stores the mail in MailInfo and renders it, and Reset puts the labels back to an empty state.
 * The take-all button runs both claim handlers, and each one sends its own server request.
 * Rendering an unread mail marks it Read locally, tells the menu, and sends an open request.
 * MailInfo is the shared state, and every handler returns early while it is null.
 */
using UnityEngine;

public class GUI_ReadMail : MonoBehaviour {
    public bool IsActive { get; private set; }
    /// <summary>
    /// The mail being shown. It is null after Reset, which makes DisplayMail and both claim
    /// handlers return without doing anything.
    /// </summary>
    public SMailInfo MailInfo { get; private set; }


    [SerializeField] private GUI_Mail m_Mail;
    [SerializeField] private UIPanel m_ComposeMailPanel;

    [SerializeField] private XUIButton m_TakeAllButton;
    [SerializeField] private UIButton m_TakeItemButton;


    [SerializeField] private NGUILabel m_SenderText;
    [SerializeField] private NGUILabel m_TitleText;
    [SerializeField] private NGUILabel m_ContentText;

    [SerializeField] private SpriteText m_GoldText;
    [SerializeField] private SpriteText m_CoinText;

    [SerializeField] private NGUILabel m_FromToText;
    [SerializeField] private NGUILabel m_SendTimeText;

    [SerializeField] private GUI_DraggableItem m_MailItem;

    private int    m_CurrentMailIndex = -1;

    private void Start( )
    {
        // Both handlers go on the same button, so one click claims the money and the items
        // together.
        m_TakeAllButton.AddClickDelegate( TakeMoneydDelegate );
        m_TakeAllButton.AddClickDelegate( TakeItemDelegate );
        // Starts blank, with the sender caption, empty texts, zero amounts and a hidden item slot,
        // until Set is called.
        Reset( );
    }

    /// <summary>
    /// Passing null stores null but leaves the previous labels on screen, because DisplayMail
    /// returns early.
    /// </summary>
    public void Set( SMailInfo mail )
    {
        MailInfo = mail;
        this.DisplayMail( );
    }

    public void Reset( )
    {
        MailInfo = null;

        m_FromToText.text = Localization.instance.Get("Mail_Sender");
        m_SenderText.text = string.Empty;
        m_TitleText.text = string.Empty;
        m_ContentText.text = string.Empty;
        m_SendTimeText.text = string.Empty;
        m_GoldText.Text = "0";
        m_CoinText.Text = "0";
        m_MailItem.transform.localScale = Vector3.zero;
    }


    /// <summary>
    /// Redraws the current MailInfo so the labels follow its latest state and amounts.
    /// </summary>
    public void UpdateMail( )
    {
        DisplayMail( );
    }



    /// <summary>
    /// Uses the name in the sender label. When the player wrote the mail, DisplayMail has put the
    /// recipient's name there.
    /// </summary>
    private void AddFriendDelegate( IUIObject obj )
    {
        UIButton btn = obj as UIButton;
        if ( btn != null )
        {
            CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.AddFriend(m_SenderText.text));
        }
    }

    private void TakeMoneydDelegate(GameObject obj )
    {
        if (MailInfo == null)
        {
            return;
        }
        // Does nothing if the money is already claimed (state FinishCoinGold) or if both coin and
        // gold are zero.
        if (MailInfo.state.Get() != (int)SMailInfo.State.FinishCoinGold)
        {
            if (MailInfo.coin > 0 || MailInfo.gold > 0)
            {
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetMailMoney(MailInfo.id));
            }
        }
    }

    private void TakeItemDelegate(GameObject obj)
    {
        if (MailInfo == null)
        {
            return;
        }
        // Sends one item request for each entry in itemVec, so an empty list sends none.
        for (int i = 0; i < MailInfo.itemVec.Count; ++i)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetMailItem(MailInfo.id,0));
        }
    }

    private void DisplayMail( )
    {
        if (MailInfo == null)
        {
            return;
        }
        // The state becomes Read before OpenMail is sent, so later redraws through UpdateMail do
        // not send OpenMail again.
        if (MailInfo.state.Get() == (int)SMailInfo.State.Unread)
        {
            MailInfo.state.Set((int)SMailInfo.State.Read);
            MenuObject.Instance.On_MailStateChange();
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.OpenMail(MailInfo.id));
        }

        // When the player is the sender, the caption switches to "To" and the label shows the
        // recipient.
        if ( MailInfo.senderName == PlayerInfomation.Instance.NickName )
        {
            m_FromToText.text = Localization.instance.Get("Mail_To");
            m_SenderText.text = MailInfo.recvName;
        }
        else
        {
            m_FromToText.text = Localization.instance.Get("Mail_Sender");
            m_SenderText.text = MailInfo.senderName;
        }

        m_TitleText.text = MailInfo.title;
        m_ContentText.text = MailInfo.content;
        System.DateTime date;
        // The mail time is seconds since the Unix epoch. A DateTime with unspecified Kind is
        // treated as UTC by ToLocalTime, so time 3600 shows as one hour after the epoch in local
        // time.
        System.DateTime origin = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        date = origin.AddSeconds(MailInfo.time);
        m_SendTimeText.text = date.ToString();

        // Once the money is claimed, both amounts show 0 even though gold and coin still hold
        // their values.
        if(MailInfo.state.Get() == (int)SMailInfo.State.FinishCoinGold)
        {
            m_GoldText.Text = "0";
            m_CoinText.Text ="0";
        }
        else
        {
            m_GoldText.Text = MailInfo.gold.ToString();
            m_CoinText.Text = MailInfo.coin.ToString();
        }



		// With no attachments the single item slot is hidden by scaling it to zero, and its
		// ItemInfo is cleared.
		if(MailInfo.itemVec.Count ==0)
		{
            m_MailItem.transform.localScale = Vector3.zero;
            m_MailItem.ItemInfo = null;
            return;
		}
        m_MailItem.transform.localScale = Vector3.one;
        // There is only one slot, so each item overwrites the one before. With three attachments
        // the slot ends up showing the third, and its icon is loaded into the slot's first child.
        foreach (SItemInfo item in MailInfo.itemVec)
        {
            m_MailItem.ItemInfo = item;
            MenuObject.Instance.LoadIcon(item, ItemManager.Instance.Items[item.ID],m_MailItem.transform.GetChild(0).gameObject);
        }
    }

}
