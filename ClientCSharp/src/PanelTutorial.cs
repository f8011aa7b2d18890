/*
 * Holds the current tooltip state and the player's tutorial completion bitmask. SetTutorialState
 * broadcasts a new state to onStateUpdate listeners, which may set FindFlag and CompleteFlag
 * during that call; completion bits live in PlayerInfomation.TutorialState and each change sends
 * the whole mask to the server.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PanelTutorial : MonoBehaviour {
    public const int STEP_INVENTORY = 1;
    public const int STEP_WHATTODO = 2;
    public const int STEP_CREATEROOM = 3;
    public const int STEP_ADDFRIEND = 4;
    public const int STEP_MAILBOX = 5;
    public const int STEP_FRIENDPANEL = 6;
    public const int STEP_HOMEDECO = 7;
    public const int STEP_QUICKGAME = 8;
    public const int STEP_CRAFTGEM = 10;
    public const int STEP_QUESTREWARD = 11;
    public const int STEP_TUTORIAL = 16;
    public const int STEP_CONTROL1 = 17;
    public const int STEP_CONTROL2 = 18;

    public int m_StateFlag = 0;
    public static PanelTutorial Instance;
    private string targetPanel;
    public int StateFlag { get { return m_StateFlag; } }
    public bool FindFlag { get; set; }
    public bool CompleteFlag { get; set; }

    [SerializeField]
    private Tutorial_ToolTip[] m_BagNotify;
    private bool m_isBagNotifyOn = false;
    public bool isBagNotifyOn { get { return m_isBagNotifyOn; } }

    public delegate void onUpdate(int stateFlag);
    public event onUpdate onStateUpdate;

    private Dictionary<int, string> targetPanelDict = new Dictionary<int, string>();

    void Awake()
    {
        // Instance is whichever PanelTutorial woke last.
        Instance = this;
    }

	void Start () {
	
	}
	
    public bool ShowToolTip(int stateflag, bool forcebly = false)
    {
        // A positive state blocks new tooltips unless forced; 0 and negative states, such as the
        // bag notice's -1, do not.
        if (!forcebly && m_StateFlag > 0)
            return false;
        SetTutorialState(stateflag);

        return true;
    }

    public void HideToolTip(int stateflag)
    {
        if (m_StateFlag == stateflag)
        {
            DisableCurrentTutorial();
        }
    }

    public void DisableCurrentTutorial()
    {
        SetTutorialState(0);
    }

    public void SetTutorialState(int stateflag)
    {
        LogManager.Log_Debug("SetTutorialState: " + stateflag);
        FindFlag = false;
        CompleteFlag = false;
        m_StateFlag = stateflag;

        if (onStateUpdate != null)
            onStateUpdate(m_StateFlag);
        // If a listener marked the state complete, bit stateflag / 100 is recorded, e.g. 201 sets
        // bit 2; the state then resets to 0 unless a listener also set FindFlag.
        if (CompleteFlag)
        {
            SetTutorialCompleteFlag(m_StateFlag / 100);
            if (!FindFlag)
                m_StateFlag = 0;
        }
    }

    public void SetBagNotify(bool _active)
    {
        // The level cutoff reuses STEP_CRAFTGEM's value, 10.
        if (_active && PlayerInfomation.Instance.Level < STEP_CRAFTGEM)
            ShowToolTip(-1, false);
        else
            HideToolTip(-1);
    }

    public void SetTutorialCompleteFlag(int step)
    {
        int tutor = PlayerInfomation.Instance.TutorialState;
        // Bits wrap at 32, so step 33 sets bit 1; step 17 ORs in 131072.
        tutor |= 1 << (step % 32);
        LogManager.Log_Debug("tutor = " + Convert.ToString(tutor, 2));
        PlayerInfomation.Instance.TutorialState = tutor;
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SetPlayerTutorial(tutor));
    }

    public bool GetTutorialCompleteFlag(int step)
    {
        int tutor = PlayerInfomation.Instance.TutorialState;
        // C# uses only the low five bits of an int shift count, so for non-negative steps this
        // reads the bit the setter writes.
        return (tutor & (1 << step)) != 0;
    }

    public void OnLifeTimeEnd()
    {

    }
}
