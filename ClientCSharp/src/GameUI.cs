/*
 * Runs the in-battle HUD as a singleton MonoBehaviour. Awake registers Instance and caches the UI
 * camera and a few transforms. The Start coroutine wires button and transition delegates. Game
 * code then calls Init, GameStart, ResetAgentIcon and per-event methods for wind, weapons,
 * achievements, rounds and experience. Every frame, Update refreshes the bars, countdown, player
 * arrow, candy-mask fade and small-map slide, and drives the training power hint or the tutorial
 * pointer, while OnGUI draws debug text, the candy or snow overlay and the teleport crosshair.
 * State is read directly from MainGame.Instance and PlayerInfomation.Instance on each call, and
 * server-bound actions go out through CS_Main's comm module.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; InitTutorialToolTips, WeaponSetup and other callers reach this component
    /// through it, and a second GameUI would overwrite it in its own Awake.
    /// </summary>
    public static GameUI Instance;
    /// <summary>
    /// Update sets its Value to the current agent's health divided by its maximum health.
    /// </summary>
    public UIProgressBar healthBar;

    /// <summary>
    /// Update sets its Value to the current agent's action points divided by their maximum.
    /// </summary>
    public UIProgressBar actionBar;

    /// <summary>
    /// Besides showing the charge ratio, its width turns power ratios into local x offsets for the
    /// last-power sign and the tutorial hint, and its parent is deactivated on mobile controls.
    /// </summary>
    public UIProgressBar powerBar;
    
    //Score panel
    #region Score Panel
    [SerializeField]
    private UIPicture m_WindIcon;
    /// <summary>
    /// SetWind indexes this array from 0 to 5, so it needs at least six entries.
    /// </summary>
    [SerializeField]
    private UIPicture[] m_WindBar;
    /// <summary>
    /// Instantiated and parented under the wind icon on every nonzero SetWind call.
    /// </summary>
    [SerializeField]
    private GameObject m_WindVFX;
    [SerializeField]
    private GUI_IngameTeamPowerBar m_TeamPower;
    [SerializeField]
    private UIButton m_MenuButton;
    [SerializeField]
    private UIButton m_SkipButton;

    [SerializeField]
    private UIPanel m_MyTurnUI;
    [SerializeField]
    private UIPanel m_OtherTurnUI;

    [SerializeField]
    private Transform m_TraingningItem;

    [SerializeField]
    private Transform m_ItemLock;
    
    [SerializeField]
    private UIPanel m_PopupMenuPanel;
    [SerializeField]
    private Animation m_NiceShotAnimation;
    [SerializeField]
    private Animation m_NewRoundAnimation;
    [SerializeField]
    private Animation m_YourTurnAnimation;
    #endregion Score Panel

    //Stage panel
    #region Stage Panel
    [SerializeField]
    List<GUI_IngameHeadItem> m_HeadItems;
    #endregion Stage Panel

    //Ghost UI background
    [SerializeField]
    private Transform m_GhostUITransform;

    //Battle panel
    #region Battle Panel
    [SerializeField]
    private GUI_IngameWeaponItem m_Weapon1Item;
    [SerializeField]
    private GUI_IngameWeaponItem m_Weapon2Item;
    [SerializeField]
    private UIButton m_WeaponSwitchButton;
    [SerializeField]
    public List<GUI_IngameCardItem> m_CardItems;
    [SerializeField]
    public UIButton m_TransportButton;
    [SerializeField]
    private GameObject m_TransportEnableVFX;
    [SerializeField]
    private GameObject m_TransportUseVFX;
    /// <summary>
    /// Prefab that UpdateTutorial instantiates to highlight a usable card.
    /// </summary>
    public Transform m_CardUsingVFX;
    [SerializeField]
    private UIButton m_ChangeWeaponLeftButton;
    [SerializeField]
    private UIButton m_ChangeWeaponRightButton;
    #endregion Battle Panel
    
    #region player panel
    [SerializeField]
    private NGUILabel m_PayerNameText;
    [SerializeField]
    private NGUILabel m_PlayerHPText;
    [SerializeField]
    private NGUITexture m_PayerHeadBase;

    [SerializeField]
    private SpriteText m_PlayerLevelText;
    [SerializeField]
    private NGUITexture m_PlayerRankIcon;
    [SerializeField]
    private UIPicture m_PlayerHeadBg;

    private Dictionary<int, UIPicture> m_PlayerHeadImagesDict = new Dictionary<int, UIPicture>();
    

    #endregion player panel

    [SerializeField]
    private GUI_Chat m_IngameChat;

    [SerializeField]
    private Transform[] m_AimBoardStyle;

    public NGUILabel Count;
    public GUI_AimBoard AimBoard;
    public Transform Interface;
    public Transform Interface2;
    /// <summary>
    /// AutoLayout lays out every entry, while LayoutUI and LayoutOtherUI copy the camera and pixel
    /// offset of entry 3, so at least four are needed.
    /// </summary>
    public LayoutGroup[] layoutGroups;
    /// <summary>
    /// Vertical offset added when the small map is drawn; 0 keeps it in place and -1500 pushes it
    /// off screen.
    /// </summary>
    private float smallMapPosition = 0;
    /// <summary>
    /// Slid by Update toward 0 while the small map is toggled on, and toward minus half the screen
    /// width while it is off.
    /// </summary>
    private float smallMapOffset = 0;
    public UIButton smallMapButton;
    public Texture markerPoint;
    public Transform arrow;
    public Camera UICamera;

    /// <summary>
    /// Child named "sign" of the power bar, used by Update to mark the power of the previous shot.
    /// </summary>
    private Transform lastPowerSign;

    Transform AimArrow;
    Transform AimArrowLast;

    public bool showUI = true;
    bool UIVisable = false;
    bool UIVisiblePlyaer = true;
    bool smallMapVisible = false;
    bool m_WeaponsMouseOver = false;

    /// <summary>
    /// The countdown label's own colour, captured in Start and restored once the remaining time is
    /// 5 seconds or more; yellow stays only if Count is missing.
    /// </summary>
    private Color oldColor = Color.yellow;

    public Texture cross;
    public Texture MiniCam;
      
    public GameObject AndroidUIPerfab = null;//Andriod UI
    private ScreenPad AndroidUI;

    public GameObject HeadhealthBar;

    [HideInInspector]
    public bool showDebugInformation = false;

    [SerializeField]
    private NGUILabel roundText;
    [SerializeField]
    private NGUILabel m_RoundTitleText;
    [SerializeField]
    private NGUISprite m_ScrollStopIcon;
    [SerializeField]
    private List<Texture> m_NiceShotTexture;

    /// <summary>
    /// Training weapon index, cycled in the range 0 to 9 by ChangeWeaponLeft and ChangeWeaponRight.
    /// </summary>
    private int m_WeaponIdx = 0;

    private int weapon1Id = -1;

    /// <summary>
    /// Maps agent id to its head item; ResetAgentIcon rebuilds it, and in PvE it adds key -1 for
    /// the shared slot 8.
    /// </summary>
    private Dictionary<int, GUI_IngameHeadItem> m_HeadItemDict = new Dictionary<int, GUI_IngameHeadItem>();

    /// <summary>
    /// Second child renderer of the UI camera; Update enables it while no MainGame exists and
    /// disables it otherwise.
    /// </summary>
    private Renderer HiddenBG;

    
    /// <summary>
    /// Must run before Start and Update, because both rely on UICamera, HiddenBG and TrainingArrow
    /// being set here.
    /// </summary>
    private void Awake()
    {
        mTrans = transform;
        GameUI.Instance = this;
        UICamera = UIManager.instance.rayCamera;

        // Requires the UI camera to have at least two children.
        HiddenBG = UICamera.transform.GetChild(1).renderer;

        // GameStart, Update, OnHintPopUpCloseEvent and every tutorial step move or hide this
        // arrow, so it has to be found before any of them runs.
        TrainingArrow = Interface.Find("TrainingItem/TrainingArrow");
    }

    public Vector3 GetWeaponSwitchUIPosition()
    {
        return m_Weapon1Item.transform.position;
    }

    /// <summary>
    /// Fade level of the candy or snow overlay, kept between 0 and 1 by Update; OnGUI draws the
    /// overlay only while it is above 0.
    /// </summary>
    private float candyAlpha = 0;
    /// <summary>
    /// Target for the fade: true raises candyAlpha toward 1 and false lowers it toward 0.
    /// </summary>
    private bool drawCandy = false;
    [SerializeField]
    private Texture CandyScreen;
    [SerializeField]
    private Texture SnowScreen;
    /// <summary>
    /// 0 draws CandyScreen and any other value draws SnowScreen; SetCandyScreen updates it only
    /// when enabling.
    /// </summary>
    private int maskType = 0;
    /// <summary>
    /// Registered in Start as the end delegate of this panel's first transition, so the layout
    /// groups are recomputed after the panel has moved in.
    /// </summary>
    public void AutoLayout(EZTransition transition)
    {
        if (layoutGroups != null)
        {
            foreach (LayoutGroup lg in layoutGroups)
            {
                lg.cam = UICamera;
                lg.DoLayout();
            }
        }
    }

    /// <summary>
    /// Builds a throwaway LayoutGroup anchored to the lower middle of the screen, borrowing camera
    /// and pixel offset from layoutGroups[3], and lays out the my-turn panel once its first
    /// transition ends.
    /// </summary>
    public void LayoutUI(EZTransition transition)
    {
        LayoutGroup lg = new LayoutGroup();
        lg.cam = layoutGroups[3].cam;
        lg.layout = ScreenPosition.LowerMiddle;
        lg.offsetPixels = layoutGroups[3].offsetPixels;
        lg.trans = m_MyTurnUI.transform;
        lg.DoLayout();
    }

    /// <summary>
    /// Same as LayoutUI, but it re-anchors the other-turn panel.
    /// </summary>
    public void LayoutOtherUI(EZTransition transition)
    {
        LayoutGroup lg = new LayoutGroup();
        lg.cam = layoutGroups[3].cam;
        lg.layout = ScreenPosition.LowerMiddle;
        lg.offsetPixels = layoutGroups[3].offsetPixels;
        lg.trans = m_OtherTurnUI.transform;
        lg.DoLayout();
    }

    public Transform tutorialToolTipsPerfab;
    public Transform tutorialToolTipsPerfab2;
    NGUILabel tutorialToolTipsText;
    Transform tutorialToolTips;
    Transform tutorialToolTipsPower;
    Transform TrainingArrow;
    Transform itemTip;
    Transform teleportTip;

    /// <summary>
    /// Read by upw to decide how many shots must pass before the power hint appears.
    /// </summary>
    [HideInInspector]
    public int shootedRound;

    /// <summary>
    /// Set when the tutorial player has shot in the teleport step, and consumed once by
    /// UpdateTutorial in state 3 to open the delay popup.
    /// </summary>
    private bool showdelayTip;
    
    /// <summary>
    /// Destroys any earlier tooltip so that only one exists, then spawns a new one 1000 units down,
    /// out of view, until UpdateTutorial positions it.
    /// </summary>
    public void InitTutorialToolTips()
    {
        if (tutorialToolTips)
        {
            Destroy(tutorialToolTips.gameObject);
        }
        tutorialToolTips = Instantiate(tutorialToolTipsPerfab, Vector3.down * 1000, Quaternion.identity) as Transform;
        // The label is looked up as the first child of "TextDesc", so the prefab must keep that
        // layout.
        tutorialToolTipsText = tutorialToolTips.Find("TextDesc").GetChild(0).GetComponent<NGUILabel>();
    }

    public void OnHintPopUpCloseEvent(PopupEndResult result)
    {
        // Unity's overloaded null comparison is true once this component is destroyed, so a popup
        // that closes after the HUD is gone does nothing.
        if (this == null)
        {
            return;
        }
        TrainingArrow.GetComponent<UIPicture>().Hide(true);
    }

    /// <summary>
    /// Starts a new coroutine only while the icon is hidden, so rapid calls do not stack; each
    /// shown icon stays for half a second.
    /// </summary>
    public void ShowStopIcon()
    {
        if (!m_ScrollStopIcon.enabled)
        {
            StartCoroutine(ShowStopIconCoroutine());
        }
    }

    IEnumerator ShowStopIconCoroutine()
    {
        m_ScrollStopIcon.enabled = true;
        yield return new WaitForSeconds(0.5f);
        m_ScrollStopIcon.enabled = false;
    }

    /// <summary>
    /// Runs as a coroutine: the power sign, colour capture and weapon-switch delegate are set at
    /// once, and the rest of the wiring runs one frame later after the yield.
    /// </summary>
    IEnumerator Start()
    {
        if (powerBar)
        {
            lastPowerSign = powerBar.transform.Find("sign");
        }
        
        if (Count)
        {
            oldColor = Count.color;
        }

        m_WeaponSwitchButton.AddValueChangedDelegate(SwitchWeaponDelegate);

        yield return null;

        smallMapButton.AddValueChangedDelegate(SmallMapButtonDelegate);

        // Instance already equals this after Awake, so this is this GameObject's own UIPanel.
        UIPanel p = Instance.GetComponent<UIPanel>();
        p.GetTransition(0).AddTransitionEndDelegate(AutoLayout);

        m_MyTurnUI.GetTransition(0).AddTransitionEndDelegate(LayoutUI);
        m_OtherTurnUI.GetTransition(0).AddTransitionEndDelegate(LayoutOtherUI);

        // The three animation panels start disabled; showAchUI, ShowCurrentRound and ShowMyRound
        // enable each panel only while its animation plays.
        NGUIPanel panel = m_NewRoundAnimation.GetComponent<NGUIPanel>();
        panel.enabled = false;
        panel = m_NiceShotAnimation.GetComponent<NGUIPanel>();
        panel.enabled = false;
        panel = m_YourTurnAnimation.GetComponent<NGUIPanel>();
        panel.enabled = false;

        AimBoard.Hide(true);

        m_MenuButton.AddValueChangedDelegate(ShowMenuDelegate);
        m_SkipButton.AddValueChangedDelegate(SkipDelegate);

        m_MenuButton.Text = string.Empty;
        m_SkipButton.Text = string.Empty;

        // On mobile controls the whole power bar group is deactivated.
        if (InputController.controlType == InputController.ControllerType.Mobile)
        {
            NGUITools.SetActive(powerBar.transform.parent.gameObject, false);
        }

        m_TransportButton.AddInputDelegate(TransportDelegate);

        m_ChangeWeaponLeftButton.AddValueChangedDelegate(ChangeWeaponLeft);
        m_ChangeWeaponRightButton.AddValueChangedDelegate(ChangeWeaponRight);
    }

    #region Helper and debug information
    /// <summary>
    /// Toggled by F1 and cleared by Escape in Update.
    /// </summary>
    bool m_ShowHelpScreen = false;
    Texture m_HelpTexture;

    public Texture arrowTexture;

    [HideInInspector]
    public Transform mTrans;

    #endregion Helper and debug information

    #region Agent Markers
    /// <summary>
    /// Agent id mapped to a position normalised by UpdateAgentPosition; DrawSmallMap reads it to
    /// place markers.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, Vector2> agentMarker = new Dictionary<int, Vector2>();
    #endregion Agent Markers

    #region Transport vfx
    /// <summary>
    /// Set by SetTranslateButtonVisable when the transport button turns from disabled to enabled,
    /// then consumed once by ShowMyRound to play the enable effect.
    /// </summary>
    private bool m_ShowTransportVFX = false;
    #endregion Transport vfx

    /// <summary>
    /// Prepares the HUD for a match. It resets the small map position and markers, fills the weapon
    /// slots, and then decides from room mode, tutorial state and player level whether the training
    /// arrow and hints are shown.
    /// </summary>
    public void GameStart(Agent myPlayer)
    {
        //Chat
        MenuObject.Instance.On_ChatRefreshChannels();
        smallMapPosition = 0;
        agentMarker.Clear();

        WeaponSetup(myPlayer);

        TrainingArrow.GetComponent<UIPicture>().Hide(true);

        if (PlayerInfomation.Instance.RoomSetting != null)
        {
            if (PlayerInfomation.Instance.RoomSetting.gameMode.Get() == EGameMode.eGameMode_Train)
            {
                TrainingArrow.position -= Vector3.forward * 30.0f;
                TrainingArrow.GetComponent<UIPicture>().Hide(false);
                // In training mode a hint popup opens, and its close callback hides the arrow
                // again.
                GUI_PopUpManager.Instance.ShowErrorPopup("Hint", "You can try all 10 weapons in training mode, click this button to switch weapons.", OnHintPopUpCloseEvent);
            }
            else if (MainGame.Instance.inTutorial)
            {
                Instance.InitTutorialToolTips();
                TrainingArrow.GetComponent<UIPicture>().Hide(false);
            }
        }

        // Level * 60 < 480 holds for levels up to 7, so a level 7 player gets 420 and sees the
        // arrow, while level 8 gets 480 and does not; any MainTutorial instance shows it too.
        if (PlayerInfomation.Instance.Level * 60 < 480 || MainGame.Instance as MainTutorial)
        {
            TrainingArrow.GetComponent<UIPicture>().Hide(false);
            if (MainGame.Instance as MainTutorial)
            {
                // In the tutorial the countdown label tree is deactivated.
                Count.gameObject.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// showAchUI and Start use m_NiceShotAnimation, so they must run before this destroys its
    /// GameObject.
    /// </summary>
    public void GameEnd()
    {
        Destroy(m_NiceShotAnimation.gameObject);
    }

    /// <summary>
    /// Rebuilds the head icons for the current targets and hides the team power bar for the
    /// introduction.
    /// </summary>
    public void StartIntroduction()
    {
        //show player infomation in player panel
        ResetAgentIcon();
        m_TeamPower.Show(false);
    }

    /// <summary>
    /// Static full-screen switch. Setting the current value does nothing. Entering full screen uses
    /// the desktop resolution, unless that is wider than 1600, in which case the first listed mode
    /// whose width is between 1481 and 1600 is used. With a 1920x1080 desktop that lists 1600x900,
    /// 1600x900 is chosen; if no listed mode fits, the desktop size is kept. Leaving full screen
    /// goes through fullScreenRestore.
    /// </summary>
    public static bool FullScree
    {
        get { return Screen.fullScreen; }
        set
        {
            if (value == Screen.fullScreen)
            {
                return;
            }
            if (value && !Screen.fullScreen)
            {
                int w = Screen.currentResolution.width;
                int h = Screen.currentResolution.height;
                if (w > 1600)
                {
                    for (int i = 0, maxValue = Screen.resolutions.Length; i < maxValue; i++)
                    {
                        // wp is how far the mode falls below 1600 pixels; only values from 0 to
                        // 119 are accepted.
                        int wp = 1600 - Screen.resolutions[i].width;//we want a monitor with 1600 width
                        if (wp >= 0 && wp < 120)
                        {
                            w = Screen.resolutions[i].width;
                            h = Screen.resolutions[i].height;
                            break;
                        }
                    }
                }
                // Cameras are resized with the same size passed to SetResolution, so the new size
                // is applied to them at once.
                Screen.SetResolution(w, h, true);
                AutoSizeAllCamera(w, h);
            }
            else
            {
                fullScreenRestore();
            }
        }
    }

    /// <summary>
    /// Returns to a fixed 1152x648 window, a 16:9 size, and resizes the cameras to match.
    /// </summary>
    public static void fullScreenRestore()
    {
        Screen.SetResolution(1152, 648, false);
        AutoSizeAllCamera(1152, 648);
    }

    /// <summary>
    /// Passes the target size to each camera in Camera.allCameras, which in Unity lists only the
    /// enabled cameras.
    /// </summary>
    private static void AutoSizeAllCamera(int witch, int height)
    {
        Camera[] cams = Camera.allCameras;
        foreach (Camera one in cams)
        {
            CameraAutoResize.AutoResize(one, witch, height);
        }
    }

    /// <summary>
    /// A wind of 0 hides the icon by scaling it to zero, a positive wind shows it normally, and a
    /// negative wind mirrors it on x and works with the magnitude. Bars 0 to |wind|-1 are shown and
    /// the rest hidden: for -3 the icon is mirrored, bars 0 to 2 show and bars 3 to 5 hide. Any
    /// magnitude of 6 or more shows all six.
    /// </summary>
    public void SetWind(int wind)
    {
        LogManager.Log_Debug("set wind:" + wind);

        if (wind == 0)
        {
            m_WindIcon.mTrans.localScale = Vector3.zero;
        }
        else if (wind > 0)
        {
            m_WindIcon.mTrans.localScale = Vector3.one;
            GameObject tmp = Instantiate(m_WindVFX) as GameObject;
            tmp.transform.parent = m_WindIcon.mTrans;
            tmp.transform.localPosition = new Vector3(-0.2f, 0.4f, -1);
        }
        else
        {
            m_WindIcon.mTrans.localScale = new Vector3(-1f, 1f, 1f);
            // From here on only the magnitude matters, because the direction is already shown by
            // the mirrored scale.
            wind = -wind;
            GameObject tmp = Instantiate(m_WindVFX) as GameObject;
            tmp.transform.parent = m_WindIcon.mTrans;
            tmp.transform.localPosition = new Vector3(-0.2f, 0.4f, -1);
        }

        for (int i  = 0; i < 6; i++)
        {
            if (i < wind)
            {
                m_WindBar[i].Hide(false);
            }
            else
            {
                m_WindBar[i].Hide(true);
            }
        }
    }

    /// <summary>
    /// Fills both weapon slots from the agent's weapon manager. The switch button is re-enabled on
    /// every call and disabled only when the second weapon has no item data. The aim board type
    /// follows the current weapon, or -1 when there is none.
    /// </summary>
    public void WeaponSetup(Agent myPlayer)
    {
        WeaponBase weapon1 = myPlayer.wm.GetCurrentWeapon();
        WeaponBase weapon2 = myPlayer.wm.GetOtherWeapon();

        m_WeaponSwitchButton.controlIsEnabled = true;

        if (weapon1 != null)
        {
            // Remembered even when the item lookup below fails.
            weapon1Id = weapon1.WeaponData.Id;

            ItemData data = null;
            if (ItemManager.Instance.Items.TryGetValue(weapon1.WeaponData.Id, out data))
            {
                m_Weapon1Item.Set(weapon1, data);
            }
            else
            {
                LogManager.Log_Error("ERROR: ");
            }

            AimBoard.SetType(weapon1.WeaponData.Type);
        }
        else
        {
            AimBoard.SetType(-1);
            m_Weapon1Item.MakeEmpty();
        }

        if (weapon2 != null)
        {
            ItemData data = null;
            if (ItemManager.Instance.Items.TryGetValue(weapon2.WeaponData.Id, out data))
            {
                m_Weapon2Item.Set(weapon2, data);
            }
            else
            {
                LogManager.Log_Error("ERROR: ");
                m_WeaponSwitchButton.controlIsEnabled = false;
            }
        }
        else
        {
            m_Weapon2Item.MakeEmpty();
        }
    }

    /// <summary>
    /// Card slots are numbered 11 to 15, so slot 13 clears m_CardItems[2]; a number outside that
    /// range gives an out-of-range index.
    /// </summary>
    public void CardItemDestroyed(int slot)
    {
        slot = slot - 11;
        m_CardItems[slot].MakeEmpty();
    }

    /// <summary>
    /// 24 overlay positions, laid out by SetCandyScreen as 6 columns by 4 rows.
    /// </summary>
    Vector2[] candyPos = new Vector2[24];

    /// <summary>
    /// Adds a marker on first sight of the agent, then stores its position relative to the level
    /// bounds. Both axes are divided by the width, with y using width * 9/16, so the map keeps a
    /// 16:9 shape whatever the level height. With xMin = yMin = 0 and width 160, an agent at (80,
    /// 45) maps to (0.5, 0.5). Agents outside the bounds get values outside 0 to 1.
    /// </summary>
    public void UpdateAgentPosition(Agent agent)
    {
        if (!agentMarker.ContainsKey(agent.id))
        {
            agentMarker.Add(agent.id, Vector2.zero);
        }
        Rect levelBounds = LevelAttributes.Instance.bounds;
        Vector2 position = new Vector2();
        position.x = (agent.mTrans.position.x - levelBounds.xMin) / levelBounds.width;
        position.y = (agent.mTrans.position.y - levelBounds.yMin) / (levelBounds.width * 9.0f / 16.0f);
        agentMarker[agent.id] = position;
    }

    /// <summary>
    /// The float number goes only to agents that have a head item, but the team power bar is
    /// refreshed on every call.
    /// </summary>
    public void ShowFlotNum(int AgentID,string text, int num, int type, bool crit)
    {
        if (m_HeadItemDict.ContainsKey(AgentID))
        {
            m_HeadItemDict[AgentID].HPChange(text,num, type, crit);
        }

        UpdateTeamPower();
    }

    private void UpdateTeamPower()
    {
        m_TeamPower.UpdateBar();
    }

    public void RemoveAgentMarker(int agentID)
    {
        if (agentMarker.ContainsKey(agentID))
        {
            agentMarker.Remove(agentID);
        }
    }

    /// <summary>
    /// Delayflag is 1 while an achievement is on screen; QueueCount counts achievement coroutines
    /// started but not yet past their one-second display.
    /// </summary>
    private int Delayflag = 0;
    private int QueueCount = 0;

    /// <summary>
    /// Achievement popups are shown one at a time: each coroutine waits while Delayflag is 1 and
    /// then claims it. The first time an agent earns a given achievement, its bit is set in
    /// AchExpFlag and, outside training, experience text shows: 100 for achievement 6, otherwise
    /// 10. AchievementID also indexes m_NiceShotTexture.
    /// </summary>
    IEnumerator showAchUI(ushort AgentID, byte AchievementID)
    {
        QueueCount = QueueCount + 1;

        while (Delayflag == 1)
        {
            yield return null;
        }
        NGUIPanel panel = m_NiceShotAnimation.GetComponent<NGUIPanel>();
        panel.enabled = true;
        Delayflag = 1;

        for (int i = 0; i < MainGame.Instance.targets.Count; i++)
        {
            if (MainGame.Instance.targets[i].id == AgentID)
            {
                // AchievementID 6 tests and sets bit 64, so a repeated achievement shows the
                // animation again without more experience text.
                if ((MainGame.Instance.targets[i].AchExpFlag & (1 << AchievementID)) == 0)
                {
                    MainGame.Instance.targets[i].AchExpFlag |= 1 << AchievementID;
                    if (PlayerInfomation.Instance.RoomSetting.gameMode.Get() != EGameMode.eGameMode_Train)
                    {
                        ShowPlayerExp(AgentID, AchievementID == 6 ? 100 : 10);
                    }
                }
                break;
            }
        }

        m_NiceShotAnimation.GetComponentInChildren<NGUITexture>().mainTexture = m_NiceShotTexture[AchievementID];
        m_NiceShotAnimation.Play();
        yield return new WaitForSeconds(1.0f);
        // Only the last queued popup waits for the animation to end and disables the panel.
        // QueueCount is checked again because another achievement may queue during that wait.
        if (--QueueCount == 0)
        {
            while (m_NiceShotAnimation.isPlaying)
            {
                yield return null;
            }
            if (QueueCount == 0)
            {
                panel.enabled = false;
            }
        }

        // Releasing the flag lets the next waiting coroutine start its popup.
        Delayflag = 0;

    }

    public void On_AgentInGameAchievement(ushort AgentID, byte AchievementID)
    {
        StartCoroutine(showAchUI(AgentID, AchievementID));
    }


    /// <summary>
    /// Only flips the flag; Update slides smallMapOffset toward the matching end position over
    /// several frames.
    /// </summary>
    private void SmallMapButtonDelegate(IUIObject obj)
    {
        if (smallMapVisible)
        {
            smallMapVisible = false;
        }
        else
        {
            smallMapVisible = true;
        }
    }

    //UIVisiblePlyaer
    public void SetPlayerUIVisable(bool _visable)
    {
        // True brings in the my-turn panel and dismisses the other-turn panel; false does the
        // reverse and hides all tooltips first.
        LogManager.Log_Info("SetUIVisable, from:" + UIVisiblePlyaer + " to:" + _visable);
        
        UIVisiblePlyaer = _visable;

        if (UIVisiblePlyaer)
        {
            m_OtherTurnUI.Dismiss();
            m_MyTurnUI.BringIn();
        }
        else
        {
            GUI_ToolTipManager.Instance.HideAll();
            m_MyTurnUI.Dismiss();
            m_OtherTurnUI.BringIn();
        }
    }

    /// <summary>
    /// Hides the team power bar on every call, then shows or dismisses the in-game menu panel and
    /// moves the small map on or off screen to match.
    /// </summary>
    public void SetUIVisable(bool _visable)
    {
        LogManager.Log_Info("SetUIVisable, from:" + UIVisable + " to:" + _visable);
        m_TeamPower.Show(false);
        UIVisable = _visable;

        if (UIVisable)
        {
            PanelManagerCtrl.BringIn("InGameMenu_Panel");
            smallMapPosition = 0.0f;
        }
        else
        {
            smallMapPosition = -1500.0f;
            PanelManagerCtrl.Dismiss("InGameMenu_Panel");
        }
    }

    /// <summary>
    /// Resets the HUD for a new battle. The order matters: the card items are filled from the
    /// current equipment before SetItemLock runs, because SetItemLock reads HasItem, and the UI is
    /// shown last.
    /// </summary>
    public void Init()
    {
        m_TeamPower.Show(false);
        SetWind (0);

        m_MyTurnUI.Dismiss();
        m_OtherTurnUI.Dismiss();

        SetGhostUIVisible(false);

        foreach (GUI_IngameCardItem cardItem in m_CardItems)
        {
            cardItem.MakeEmpty();
        }

        // Training mode hides the countdown, shows the training item and item lock, and sets a
        // localised round title.
        if (PlayerInfomation.Instance.RoomSetting != null && PlayerInfomation.Instance.RoomSetting.gameMode.Get() == EGameMode.eGameMode_Train)
        {
            Count.gameObject.SetActiveRecursively(false);
            m_TraingningItem.localPosition = Vector3.zero;
            m_ItemLock.transform.localPosition = Vector3.zero;
            m_RoundTitleText.text = Localization.instance.Get("Quick_Training");
            NGUITools.SetActive(m_RoundTitleText.transform.parent.gameObject, true);
        }
        else
        {
            Count.gameObject.SetActiveRecursively(true);
            m_TraingningItem.localPosition = Vector3.down * 1500;
            m_RoundTitleText.text = string.Empty;
            NGUITools.SetActive(m_RoundTitleText.transform.parent.gameObject, false);
            SRoomSettingInfo info = PlayerInfomation.Instance.RoomSetting;
            if (info != null && info.gameMode.Get() == EGameMode.eGameMode_PvP)
            {
                // In PvP the item lock covers the cards when the room's item setting bit is clear
                // or the room is dead-eye.
                if ((info.setting & EGameSetting.eGameSetting_Item) == 0 || PlayerInfomation.Instance.RoomIsDeadEye)
                {
                    LogManager.Log_Debug("setting="+PlayerInfomation.Instance.RoomSetting.setting);
                    m_ItemLock.transform.localPosition = Vector3.zero;
                }
                else
                {
                    m_ItemLock.transform.localPosition = Vector3.down * 1500;
                }
            }
            else
            {
                m_ItemLock.transform.localPosition = Vector3.down * 1500;
            }
        }

        List<SItemInfo> currentEquipList = MenuObject.Instance.GetCurrentEquipmentList();

        foreach (SItemInfo itemInfo in currentEquipList)
        {
            // Only equipment in slots 11 to 15 are cards; slot 11 fills m_CardItems[0].
            if (itemInfo.slot >= 11 && itemInfo.slot <= 15)
            {
                ItemData data = null;
                if (ItemManager.Instance.Items.TryGetValue(itemInfo.ID, out data))
                {
                    m_CardItems[itemInfo.slot - 11].Set(data, itemInfo);
                }
                else
                {
                    LogManager.Log_Error("Can't find it in items db.");
                }
            }
        }

        SetItemLock();

        SetUIVisable(true);
    }

    [HideInInspector]
    public bool IsItemAllLocked = false;

    /// <summary>
    /// Moves the whole item lock on or off screen. In dead-eye rooms it then reapplies the per-slot
    /// covers.
    /// </summary>
    public void LockItem(bool _locked)
    {
        IsItemAllLocked = _locked;
        if (_locked)
        {
            m_ItemLock.localPosition = Vector3.zero;
        }
        else
        {
            m_ItemLock.localPosition = Vector3.down * 1500;
        }
        if (PlayerInfomation.Instance.RoomIsDeadEye)
        {
            SetItemLock();
        }
    }

    /// <summary>
    /// The head icon comes from the current player, but the name, level and rank shown are always
    /// the local player's. RankIcon is indexed by PvpRank - 1, so ranks start at 1.
    /// </summary>
    public void CurrentPlayerChanged()
    {
        if (MainGame.Instance.cur_player != null)
        {
            IconManager.Instance.GetAgentIcon(MainGame.Instance.cur_player, ref m_PayerHeadBase);
            m_PayerNameText.text = PlayerInfomation.Instance.NickName;
            m_PlayerLevelText.Text = "LV." + PlayerInfomation.Instance.Level;
            if (m_PlayerRankIcon != null)
            {
                m_PlayerRankIcon.mainTexture = IconManager.Instance.RankIcon[PlayerInfomation.Instance.PvpRank - 1];
            }
        }
    }

    public void ShowMenu()
    {
        // Goes through the same delegate as the menu button, so it is also ignored after the game
        // has ended.
        ShowMenuDelegate(m_MenuButton);
    }

    /// <summary>
    /// Immediate-mode drawing that Unity can call several times per frame; it draws nothing until a
    /// MainGame exists.
    /// </summary>
    void OnGUI()
    {
        if (MainGame.Instance)
        {
            if (showDebugInformation)
            {
                string debuginfo = "Game Debug Information: \n";
                debuginfo += "Current Round: " + MainGame.Instance.CurRound + "\n";
                for (int i = 0; i < MainGame.Instance.targets.Count; i++)
                {
                    debuginfo += MainGame.Instance.targets[i].AgentName + " Level = " + MainGame.Instance.targets[i].level+" last delay = "+ MainGame.Instance.targets[i].delay +"\n";
                }
                debuginfo += "Wind = " + MainGame.Instance.wind + "\n";
                debuginfo += "Fog = " + MainGame.Instance.Fog + "\n";
                GUI.color = Color.black;
                // The debug text starts at three quarters of the screen width, along the right
                // edge.
                GUI.Label(new Rect(Screen.width - Screen.width / 4, 0, Screen.width, Screen.height), debuginfo);
            }

            GUI.color = Color.white;

            // Draws 24 centred overlay textures, each 3.5/16 of the screen width and 3.5/9 of its
            // height. On a 1600x900 screen w and h are both 350, so x runs from 105 to 1495 and y
            // from 105 to 615, keeping the overlay in the top 80 percent of the screen.
            if (candyAlpha > 0.0f && !MainGame.Instance.GameEnd)
            {
                Color old = new Color(1, 1, 1, candyAlpha);
                UnityEngine.GUI.color = old;

                float w = Screen.width / 16.0f * 3.5f;
                float h = Screen.height / 9.0f * 3.5f;
                for (int i = 0; i < candyPos.Length; i++)
                {
                    if (maskType == 0)
                    {
                        DrawTexture(candyPos[i].x * (Screen.width - w * 0.6f) + w * 0.3f, candyPos[i].y * (Screen.height * 0.8f - h * 0.6f) + h * 0.3f, w, h, CandyScreen, 1);
                    }
                    else
                    {
                        DrawTexture(candyPos[i].x * (Screen.width - w * 0.6f) + w * 0.3f, candyPos[i].y * (Screen.height * 0.8f - h * 0.6f) + h * 0.3f, w, h, SnowScreen, 1);
                    }
                }

                UnityEngine.GUI.color = Color.white;
            }

            // While the local player is aiming a teleport, a crosshair follows the cursor; it is
            // white where CheckTranslatePosition accepts the point and red where it does not.
            if (MainGame.Instance.cur_player != null && MainGame.Instance.cur_player as Player && (MainGame.Instance.cur_player as Player).teleportControl)
            {
                Vector2 pos = InputController.Instance.getCursorPosition();
                Vector3 pos3d = MainGame.Instance.GetMouse3DPosition();
                // On wrapping maps a point past one edge is moved in from the other: with bounds 0
                // to 100, x = 105 becomes 5 and x = -3 becomes 97.
                if (MainGame.Instance.rotateMap)
                {
                    if (pos3d.x > LevelAttributes.Instance.bounds.xMax)
                    {
                        pos3d.x = LevelAttributes.Instance.bounds.xMin + (pos3d.x - LevelAttributes.Instance.bounds.xMax);
                    }
                    else if (pos3d.x < LevelAttributes.Instance.bounds.xMin)
                    {
                        pos3d.x = LevelAttributes.Instance.bounds.xMax + (pos3d.x - LevelAttributes.Instance.bounds.xMin);
                    }
                }
                if (CheckTranslatePosition(pos3d))
                {
                    GUI.color = Color.white;
                }
                else
                {
                    GUI.color = Color.red;
                }
                // Input y grows upward while GUI y grows downward, so y is flipped, and the cross
                // is lifted by 30 percent of its height.
                DrawTexture(pos.x, Screen.height - pos.y - cross.height * 0.3f, cross, 1);
                GUI.color = Color.white;
                // The system cursor is hidden only while the pointer is inside the window, so it
                // stays usable outside.
                if (pos.x > 0 && pos.x < Screen.width && pos.y > 0 && pos.y < Screen.height)
                {
                    Screen.showCursor = false;
                }
                else
                {
                    Screen.showCursor = true;
                }

            }
            else
            {
                Screen.showCursor = true;
            }
        }            
    }

    /// <summary>
    /// Draws the small map 65 percent of the way across the screen and 20 pixels from the top, 30
    /// percent of the screen wide with a 16:9 height, then the agent dots and the camera marker.
    /// Every element adds smallMapPosition and smallMapOffset so that all parts slide together.
    /// </summary>
    private void DrawSmallMap()
    {
        if (MainGame.Instance.smallMapTexture == null)
        {
            return;
        }
        float SmallMapBgSize = Screen.width * 0.3f;
        Rect smlap = new Rect(
            Screen.width * 0.65f,
            20,
            SmallMapBgSize,
            SmallMapBgSize * 9.0f / 16.0f);

        GUI.color = new Color(1, 1, 1, 0.6f);
        DrawTexture(smlap.xMin, smlap.yMin + smallMapPosition + smallMapOffset, smlap.width, smlap.height, MainGame.Instance.smallMapTexture, 0);
       

        //Agent Dot
        foreach (Agent c in MainGame.Instance.targets)
        {
            if (agentMarker.ContainsKey(c.id))
            {
                // Both coordinates must be strictly positive, so a marker still at its initial
                // zero, or an agent left or below the bounds, is skipped, as are inactive agents.
                if (agentMarker[c.id].x > -0.0f && agentMarker[c.id].y > -0.0f && c.AgentActive)
                {
                    if (c.health <= 0)
                    {
                        GUI.color = Color.gray;
                    }
                    else
                    {
                        GUI.color = Agent.TeamColor[c.teamId];
                    }

                    // The stored y grows upward, so it is subtracted from the bottom of the map
                    // rectangle.
                    DrawTexture(
                        agentMarker[c.id].x * smlap.width + smlap.xMin,
                        smlap.yMax - agentMarker[c.id].y * smlap.height + smallMapPosition + smallMapOffset,
                        10, 10, markerPoint, 1);
                }
            }
        }

        //Camera Position

        Rect levelBounds = LevelAttributes.Instance.bounds;
        Vector2 cameraPosition = new Vector2();
        cameraPosition.x = (GameCamera.main.transform.parent.position.x - levelBounds.xMin) / levelBounds.width;
        cameraPosition.y = (GameCamera.main.transform.parent.position.y - levelBounds.yMin) / (levelBounds.width * 9.0f / 16.0f);
        // The camera icon is drawn at its native width for a level 90 units wide; a level 180
        // units wide draws it at half size, and its height is scaled by a further 0.8.
        float scale90 = 90.0f / (levelBounds.xMax - levelBounds.xMin);
        GUI.color = Color.white;

        DrawTexture(
                    cameraPosition.x * smlap.width + smlap.xMin,
                    smlap.yMax - cameraPosition.y * smlap.height + smallMapPosition + smallMapOffset,
                    MiniCam.width * scale90, MiniCam.height * (scale90 * 0.8f),
                    MiniCam, 1);
    }

    /// <summary>
    /// Only moves the map off screen; smallMapOffset keeps its own value.
    /// </summary>
    public void HideSmallMap()
    {
        smallMapPosition = -1500.0f;
    }

    /// <summary>
    /// Turns an anchor point into a top-left rectangle. Flag 1 centres the texture, so (100, 100)
    /// with a 20x10 texture draws from (90, 95); flag 2 anchors at the right edge and flag 3 at the
    /// bottom edge, and any other value uses x, y as the top-left corner.
    /// </summary>
    public void DrawTexture(float x, float y, float width, float height, Texture tex, int flag)
    {
        //flag 0 for left up corner , 1 for center on x,y , 2 for top right, 3 left down
        float drawBeginX = x;
        float drawBeginY = y;
        if (flag == 1)
        {
            drawBeginX -= width / 2;
            drawBeginY -= height / 2;
        }
        else if (flag == 2)
        {
            drawBeginX -= width;
        }
        else if (flag == 3)
        {
            drawBeginY -= height;
        }
        UnityEngine.GUI.DrawTexture(
                    new Rect(
                    drawBeginX,
                    drawBeginY,
                    width,
                    height),
                    tex);
    }
    /// <summary>
    /// Uses the texture's own pixel size.
    /// </summary>
    public void DrawTexture(float x, float y, Texture tex, int flag)
    {
        DrawTexture(x, y, tex.width, tex.height, tex, flag);
    }

    /// <summary>
    /// TrainingArrow is parked 1000 units down at the start of every frame, so it is visible only
    /// in frames where a TrainingArrowUpdate call places it again. Level * 70 &lt; 560 holds for
    /// levels up to 7, the same limit as in GameStart.
    /// </summary>
    void Update()
    {
        TrainingArrow.position = Vector3.down * 1000;
        if (PlayerInfomation.Instance.Level * 70 < 560)
        {
            
            if ((PlayerInfomation.Instance.RoomSetting != null && PlayerInfomation.Instance.RoomSetting.gameType.Get() < 3)
                || MainGame.Instance as MainTutorial)
            {
                upw();
            }
        }

        if (PlayerInfomation.Instance.RoomSetting != null && PlayerInfomation.Instance.RoomSetting.gameMode.Get() == EGameMode.eGameMode_Train)
        {
            TrainingArrowUpdate(m_Weapon1Item.transform.position + new Vector3(0, 6.5f, -26));
        }
        else if (MainGame.Instance != null && MainGame.Instance.inTutorial)
        {
            UpdateTutorial();
        }

        // Without a MainGame only the hidden background is shown and the rest of the frame is
        // skipped, so the code below may assume MainGame.Instance is set.
        if (MainGame.Instance == null)
        {
            if (!HiddenBG.active)
            {
                HiddenBG.active = true;
            }
            return;
        }
        if (HiddenBG.active)
        {
            HiddenBG.active = false;
        }

        // The overlay fades at one unit per second, so a full fade in or out takes one second, and
        // it is clamped to the range 0 to 1.
        if (!drawCandy && candyAlpha > 0.0f)
        {
            candyAlpha -= Time.deltaTime;
            if (candyAlpha < 0.0f)
            {
                candyAlpha = 0.0f;
            }
        }
        else if (drawCandy && candyAlpha < 1.0f)
        {
            candyAlpha += Time.deltaTime;
            if (candyAlpha > 1.0f)
            {
                candyAlpha = 1.0f;
            }
        }

        // F1 toggles the help screen, while Escape always turns it off.
        if (Input.GetKeyDown(KeyCode.F1) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                m_ShowHelpScreen = false;
            }
            else
            {
                m_ShowHelpScreen = !m_ShowHelpScreen;
            }
        }

        Agent mainAgent = MainGame.Instance.cur_player;

        if (arrow)
        {
            if (mainAgent != null && MainGame.Instance.TimerGo && mainAgent.IsControllable())
            {
                // The arrow sits 4 units above the controllable agent's head. That point is
                // projected from the game camera to the screen, then into the UI camera's world,
                // and placed 60 units in front of the UI camera; otherwise it is parked 1500 units
                // up.
                Vector3 position = GameCamera.main.WorldToScreenPoint(mainAgent.buffers.position + Vector3.up * (mainAgent.GetHeight() + 4.0f));
                position = UICamera.ScreenToWorldPoint(position);
                position.z = UICamera.transform.position.z + 60;
                arrow.position = position;
            }
            else
            {
                arrow.position = Vector3.up * 1500.0f;
            }
        }

        if (mainAgent)
        {
            healthBar.Value = mainAgent.health / (mainAgent.MaxHealth);
            actionBar.Value = (mainAgent.ActionPoint / mainAgent.MaxActionPoint);
            m_PlayerHPText.text = mainAgent.health.ToString() + "/" + mainAgent.MaxHealth;

            // The aim board follows the local player even when another agent's turn is active, and
            // is hidden when the local agent is not a Player.
            Player mainP = MainGame.Instance.minePlayer as Player;
            if (mainP == null)
            {
                AimBoard.Hide(true);
            }
            else
            {
                AimBoard.SetPosition(mainP);
            }

            //Time count
            if (MainGame.Instance.TimerGo)
            {
                float countTime = MainGame.Instance.GetTime();
                // Below 5 seconds the label turns red while showing the rounded-up value, so 4.2
                // seconds shows a red 5.
                if (countTime < 5)
                {
                    Count.color = Color.red;
                }
                else
                {
                    Count.color = oldColor;
                }
                Count.text = Mathf.CeilToInt(MainGame.Instance.GetTime()).ToString();
            }

            WeaponBase cw = mainAgent.wm.GetCurrentWeapon();
            if (cw && mainAgent as Player)
            {
                Player p = mainAgent as Player;
                if (p.lastPower > 0)
                {
                    lastPowerSign.renderer.enabled = true;
                    // The ratio becomes an offset from the bar's centre: with a width of 200 and a
                    // last power of 30 out of 60, lp becomes 0, the middle of the bar.
                    float lp = p.lastPower / (cw.MaxPower);
                    lp = powerBar.width * lp - powerBar.width / 2;
                    lastPowerSign.localPosition = new Vector3(lp, 0, -0.1f);
                }
                else
                {
                    lastPowerSign.renderer.enabled = false;
                }

                // The power bar shows the charge only while the weapon is ready; otherwise it
                // reads 0.
                if (cw.Ready)
                {
                    powerBar.Value = cw.Power / (cw.MaxPower);
                }
                else
                {
                    powerBar.Value = 0;
                }
            }
        }

        // While the ghost UI flag is set, the aim board keeps following the local player even when
        // mainAgent is null.
        if (MainGame.Instance.minePlayer && isMineGhostOn)
        {
            AimBoard.SetPosition(MainGame.Instance.minePlayer as Player);
        }

        if (smallMapVisible == true)
        {
            // The map moves 7 percent of the screen width per frame, not per second, until it
            // reaches 0 or minus half the screen width.
            if (smallMapOffset < 0)
            {
                smallMapOffset += Screen.width * 0.07f;
            }
            else
            {
                smallMapOffset = 0;
            }
        }
        else if (smallMapVisible == false)
        {
            if (smallMapOffset > -Screen.width * 0.5f)
            {
                smallMapOffset -= Screen.width * 0.07f;
            }
            else
            {
                smallMapOffset = -Screen.width * 0.5f;
            }
        }
    }

    /// <summary>
    /// arrowOffset bobs between 0 and 1; arrowDir is its speed in units per second and flips sign
    /// at each end.
    /// </summary>
    float arrowOffset = 0.0f;
    float arrowDir = 5.0f;
    /// <summary>
    /// Called every frame by whichever step wants the arrow shown. It first parks the power
    /// tooltip, then places the arrow at the given point lowered by a bouncing offset. At 5 units
    /// per second a full down-and-up cycle takes 0.4 seconds.
    /// </summary>
    private void TrainingArrowUpdate(Vector3 position)
    {
        if (tutorialToolTipsPower != null)
        {
            tutorialToolTipsPower.position = Vector3.down * 1000;
        }
        arrowOffset += arrowDir * Time.deltaTime;
        if (arrowOffset > 1.0f)
        {
            arrowOffset = 1.0f;
            arrowDir = -arrowDir;
        }
        else if (arrowOffset < 0.0f)
        {
            arrowOffset = 0.0f;
            arrowDir = -arrowDir;
        }
        TrainingArrow.position = position + Vector3.down * arrowOffset;
    }

    /// <summary>
    /// Gives the launch speed needed to reach the offset (x, y) along the direction (ax, ay), or
    /// NaN when it cannot be reached. The formula matches a projectile under downward acceleration
    /// 10, with t2 as the squared flight time. With ax = ay = 1 and a target at (10, 0), t2 is 2
    /// and t is (100 + 25 * 4) / 2 = 100, so the speed is 10.
    /// </summary>
    private float gp(float ax, float ay, float x, float y)
    {
        float t2 = 0.2f * (ay / ax * x - y);
        // A negative t2 means the target lies above the line of aim, so no speed can reach it.
        if (t2 < 0.0f)
        {
            return float.NaN;
        }
        float t = (x * x + y * y + 100.0f / 4.0f * t2 * t2 + 10.0f * y * t2) / t2;
        if (t < 0.0f)
        {
            return float.NaN;
        }
        return Mathf.Sqrt(t);
    }

    /// <summary>
    /// Update power for tuto of weapon.
    /// </summary>
    private void upw()
    {
        // Shows a power hint for weapons with Trajectory 0. The hint appears after 2 shots when
        // the player's win rate is above 0.5, or after 1 shot otherwise. With 6 wins, 3 losses and
        // 1 runaway the rate is 0.6, so two shots are needed; with no wins the rate stays 0. Only
        // the first living enemy found in the target list is used, aimed at half its height.
        if (tutorialToolTipsPower != null)
        {
            tutorialToolTipsPower.position = Vector3.down * 1000;
        }
        float winrate = 0.0f;
        if (PlayerInfomation.Instance.CharDetailsInfo.win > 0)
        {
            winrate = (float)PlayerInfomation.Instance.CharDetailsInfo.win / (PlayerInfomation.Instance.CharDetailsInfo.win + PlayerInfomation.Instance.CharDetailsInfo.lose + PlayerInfomation.Instance.CharDetailsInfo.runaway);
        }
        if ((shootedRound >= 2 && winrate > 0.5f) || (shootedRound >= 1 && winrate <= 0.5f))
        {
            if (MainGame.Instance != null && MainGame.Instance.minePlayer != null)
            {
                WeaponBase w = MainGame.Instance.minePlayer.wm.GetCurrentWeapon();
                if (w != null && w.WeaponData.Trajectory == 0)
                {
                    for (int i = 0; i < MainGame.Instance.targets.Count; i++)
                    {
                        if (MainGame.Instance.targets[i].teamId != MainGame.Instance.minePlayer.teamId && MainGame.Instance.targets[i] != null && MainGame.Instance.targets[i].health > 0)
                        {
                            Vector3 t = MainGame.Instance.targets[i].transform.position;
                            t.y += MainGame.Instance.targets[i].GetHeight() * 0.5f;
                            Vector3 gp3 = MainGame.Instance.minePlayer.GetGunpoint();
                            float gpDir = ((Player)MainGame.Instance.minePlayer).CurAimAngle;
                            // The sign follows the player's movement direction, so the aim vector
                            // and the in-front test below agree with the side the player faces.
                            float lD = (MainGame.Instance.minePlayer.pc.movement.direction.x < 0) ? -1 : 1;

                            float f = gp(Mathf.Cos(gpDir * Mathf.Deg2Rad) * lD, Mathf.Sin(gpDir * Mathf.Deg2Rad), t.x - gp3.x, t.y - gp3.y);
                            // The hint is shown only when the needed speed is reachable with this
                            // weapon and the target is on the facing side.
                            if (!float.IsNaN(f) && f <= w.WeaponData.Speed && lD * (t.x - gp3.x) >= 0.0f)
                            {
                                if (InputController.controlType == InputController.ControllerType.Mobile)
                                {
                                    GUI_AimBoard.Instance.ShowHint(f / w.WeaponData.Speed);
                                }
                                else
                                {
                                    // The speed ratio becomes an offset from the bar's centre, so
                                    // a needed speed of half the weapon's Speed points at the
                                    // middle of the power bar.
                                    float posX = powerBar.width * (f / w.WeaponData.Speed) - powerBar.width / 2;
                                    if (tutorialToolTipsPower == null)
                                    {
                                        tutorialToolTipsPower = Instantiate(tutorialToolTipsPerfab2, Vector3.down * 1000, Quaternion.identity) as Transform;
                                        tutorialToolTipsPower.Find("TextDesc").GetChild(0).GetComponent<NGUILabel>().text = Localization.instance.Get("Tutorial_Item07");
                                    }
                                    TrainingArrowUpdate(powerBar.transform.position + new Vector3(posX, 2, -10));
                                    tutorialToolTipsPower.position = powerBar.transform.position + new Vector3(posX, 5, -10);
                                }
                            }
                            else
                            {
                                if (InputController.controlType == InputController.ControllerType.Mobile)
                                {
                                    GUI_AimBoard.Instance.ShowHint(-1);
                                }
                            }
                            // The loop stops after the first living enemy, whether or not a hint
                            // could be shown for it.
                            break;
                        }
                    }
                }
                else if (!(MainGame.Instance as MainTutorial))
                {
                    GUI_AimBoard.Instance.ShowHint(-1);
                }
            }
            else if (InputController.controlType == InputController.ControllerType.Mobile && !(MainGame.Instance as MainTutorial))
            {
                GUI_AimBoard.Instance.ShowHint(-1);
            }
        }
        else
        {
            if (InputController.controlType == InputController.ControllerType.Mobile && !(MainGame.Instance as MainTutorial))
            {
                GUI_AimBoard.Instance.ShowHint(-1);
            }
        }
    }

    /// <summary>
    /// Runs the tutorial pointer for a level 1 current Player, switching on MainGame.TutoralState:
    /// 0 points at the cards, 1 at a usable card, 2 at teleporting, and 4 at the countdown. Each
    /// step moves the shared tooltip and arrow and creates or destroys its own effect objects. A
    /// separate branch handles state 3 when no agent is current.
    /// </summary>
    private void UpdateTutorial()
    {
        if (MainGame.Instance != null && MainGame.Instance.cur_player != null && MainGame.Instance.cur_player.level == 1 && MainGame.Instance.cur_player as Player)
        {
            if (MainGame.Instance.TutoralState == 0)
            {
                if (MainGame.Instance.cur_player.IsControllable())
                {
                    Vector3 position = m_CardItems[0].transform.position + new Vector3(1.0f, 20.0f, -10.0f);
                    tutorialToolTips.position = position;
                    tutorialToolTipsText.text = Localization.instance.Get("Tutorial_Item04");
                    if (Count.enabled)
                    {
                        Count.enabled = false;
                    }
                    if (itemTip)
                    {
                        Destroy(itemTip.gameObject);
                    }
                    // While the card hint shows in state 0, the countdown is hidden and chat input
                    // is disabled.
                    GUI_IngameChatInputPanel.instance.DisableChat();
                }
                else
                {
                    tutorialToolTips.position = Vector3.down * 1000;
                    if (itemTip)
                    {
                        Destroy(itemTip.gameObject);
                    }
                }
            }
            else if (MainGame.Instance.TutoralState == 1)
            {
                if (MainGame.Instance.cur_player.IsControllable())
                {
                    //check item
                    int availableIndex = -1;
                    for (int i = 0; i < 5; i++)
                    {
                        // The loop keeps the highest slot index that has an item, not the first.
                        if (Instance.m_CardItems[i].HasItem)
                        {
                            availableIndex = i;
                        }
                    }
                    // While a card is available, control is locked so the player has to use the
                    // card; once none are left, control returns and the state 0 hint shows again.
                    if (availableIndex != -1) //if have card
                    {
                        LockItem(false);
                        (MainGame.Instance.cur_player as Player).LockControl(true);
                        if (itemTip == null)
                        {
                            itemTip = Instantiate(m_CardUsingVFX, m_CardItems[availableIndex].GetPosition() - Vector3.forward, Quaternion.identity) as Transform;
                            // The highlight effect is kept alive until this code destroys it.
                            itemTip.GetChild(0).GetComponent<ParticleAnimator>().autodestruct = false;
                        }
                        Vector3 itemPosition = m_CardItems[availableIndex].transform.position + new Vector3(1.0f, 1.0f, -10.0f);
                        tutorialToolTips.position = itemPosition + Vector3.up * 6.0f;
                        tutorialToolTipsText.text = Localization.instance.Get("Tutorial_Item01T");

                        TrainingArrowUpdate(itemPosition);
                    }
                    else
                    {
                        (MainGame.Instance.cur_player as Player).LockControl(false);
                        Vector3 position = m_CardItems[0].transform.position + new Vector3(1.0f, 20.0f, -10.0f);
                        tutorialToolTips.position = position;
                        tutorialToolTipsText.text = Localization.instance.Get("Tutorial_Item04");
                        if (itemTip)
                        {
                            Destroy(itemTip.gameObject);
                        }
                    }

                }
                else
                {
                    tutorialToolTips.position = Vector3.down * 1000;
                    if (itemTip)
                    {
                        Destroy(itemTip.gameObject);
                    }
                }
            }
            else if (MainGame.Instance.TutoralState == 2)
            {
                if (itemTip)
                {
                    Destroy(itemTip.gameObject);
                }
                // While the teleport is being aimed, the hint points 7 units left of spawn point 1
                // and the camera scrolls there.
                if (MainGame.Instance.cur_player != null && MainGame.Instance.cur_player as Player && (MainGame.Instance.cur_player as Player).teleportControl)
                {
                    Vector3 position = UICamera.ScreenToWorldPoint(GameCamera.main.WorldToScreenPoint(PlayerCreator.Instance.createPoints[1].position + Vector3.left * 7.0f));
                    position.z = UICamera.transform.position.z + 59;
                    tutorialToolTips.position = position + Vector3.up * 6.0f;
                    tutorialToolTipsText.text = Localization.instance.Get("Tutorial_Item03T");
                    TrainingArrowUpdate(position - Vector3.down);
                    MainGame.Instance.GetCameraScrolling().SetTarget(PlayerCreator.Instance.createPoints[1]);
                    if (teleportTip)
                    {
                        teleportTip.position = Vector3.down * 1000.0f;
                    }
                }
                else if (MainGame.Instance.cur_player.shooted)
                {
                    tutorialToolTips.position = Vector3.down * 1000;
                    if (teleportTip)
                    {
                        Destroy(teleportTip.gameObject);
                    }
                    // After the shot, the player's delay is set to 15, the delay popup is
                    // scheduled through showdelayTip, and control is unlocked.
                    MainGame.Instance.cur_player.delay = 15.0f;
                    showdelayTip = true;
                    (MainGame.Instance.cur_player as Player).LockControl(false);
                }
                else
                {
                    // Before the teleport is used, control is locked and particle effects mark the
                    // transport button.
                    if (teleportTip == null)
                    {
                        (MainGame.Instance.cur_player as Player).LockControl(true);
                        teleportTip = (Instantiate(m_TransportUseVFX) as GameObject).transform;
                        teleportTip.GetChild(0).GetComponent<ParticleAnimator>().autodestruct = false;
                        teleportTip.GetChild(1).GetComponent<ParticleAnimator>().autodestruct = false;
                    }
                    teleportTip.position = m_TransportButton.transform.position - Vector3.forward;
                    tutorialToolTipsText.text = Localization.instance.Get("Tutorial_Item02");
                    tutorialToolTips.position = m_TransportButton.transform.position + new Vector3(-5.0f, 9.0f, -10.0f);

                    TrainingArrowUpdate(m_TransportButton.transform.position + new Vector3(0, 3.2f, -10));
                }
            }
            else
            {
                (MainGame.Instance.cur_player as Player).LockControl(false);
                if (itemTip)
                {
                    Destroy(itemTip.gameObject);
                }
                if (teleportTip)
                {
                    Destroy(teleportTip.gameObject);
                }
                // Every other state unlocks control and removes the effects; state 4 also brings
                // the countdown back and points at it.
                if (MainGame.Instance.TutoralState == 4)
                {
                    if (!Count.enabled)
                    {
                        Count.enabled = true;
                    }
                    TrainingArrowUpdate(Count.transform.position + new Vector3(0, 2.8f, -10));
                    tutorialToolTipsText.text = Localization.instance.Get("Tutorial_Item06");
                    tutorialToolTips.position = Count.transform.position + new Vector3(-10.0f, 3.0f, -10.0f);
                }
                else
                {
                    tutorialToolTips.position = Vector3.down * 1000;
                }
            }
        }
        else if (MainGame.Instance != null && MainGame.Instance.TutoralState == 3 && MainGame.Instance.cur_player == null)
        {
            // The delay popup opens once. The delay marker of the head item with key 1 is moved 24
            // units along z, and that head item must exist in m_HeadItemDict.
            if (showdelayTip)
            {
                m_HeadItemDict[1].ShowDelay(true);
                ShowDelayTutorial();
                Vector3 p = m_HeadItemDict[1].transform.Find("delay").localPosition;
                p.z -= 24;
                m_HeadItemDict[1].transform.Find("delay").localPosition = p;
                showdelayTip = false;
            }
            // The arrow points at the delay marker only while a popup is open.
            if (GUI_PopUpManager.Instance.HasActivePopup())
            {
                TrainingArrowUpdate(m_HeadItemDict[1].transform.position + new Vector3(1.1f, 1.5f, -27));
            }
        }
    }

    /// <summary>
    /// The enable effect is queued only when the button changes from disabled to enabled, not when
    /// it is already enabled.
    /// </summary>
    public void SetTranslateButtonVisable(bool _visable)
    {
        if (!m_TransportButton.controlIsEnabled && _visable)
        {
            m_ShowTransportVFX = true;
        }
        m_TransportButton.controlIsEnabled = _visable;
    }

    /// <summary>
    /// A teleport point is accepted when a capsule of radius 0.5, with sphere centres 0.4 above and
    /// below the point at z = -0.5, touches no Terrain, and a downward sweep of the level's full
    /// height does hit Terrain, so there is ground under it.
    /// </summary>
    public bool CheckTranslatePosition(Vector3 position)
    {
        position.z = -0.5f;
        if (Physics.CheckCapsule(position + new Vector3(0, 0.4f, 0), position - new Vector3(0, 0.4f, 0), 0.5f, 1 << LayerMask.NameToLayer("Terrain")))
        {
            return false;
        }

        if (!Physics.CapsuleCast(position + new Vector3(0, 0.4f, 0), position - new Vector3(0, 0.4f, 0), 0.5f, Vector3.down, LevelAttributes.Instance.bounds.yMax - LevelAttributes.Instance.bounds.yMin, 1 << LayerMask.NameToLayer("Terrain")))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Disabling only clears drawCandy so that Update can fade the overlay out. Enabling stores the
    /// texture type and jitters a 6 by 4 grid by up to 0.1 per axis, clamped to the range 0 to 1.
    /// Index 7 falls in column 1 and row 1, about (0.2, 0.33) before jitter.
    /// </summary>
    public void SetCandyScreen(bool _enable, int type)
    {
        drawCandy = _enable;
        if (drawCandy)
        {
            maskType = type;
        }
        if (drawCandy)
        {
            for (int i = 0; i < candyPos.Length; i++)
            {
                // i % 6 is an integer divided by 5.0, which gives columns at 0, 0.2 and so on up
                // to 1.
                candyPos[i].x = i % 6 / 5.0f + Random.value * 0.2f - 0.1f;
                candyPos[i].x = Mathf.Clamp(candyPos[i].x, 0.0f, 1.0f);
                // i / 6 is integer division, giving rows 0 to 3, and dividing by 3.0 spreads them
                // from 0 to 1.
                candyPos[i].y = i / 6 / 3.0f + Random.value * 0.2f - 0.1f;
                candyPos[i].y = Mathf.Clamp(candyPos[i].y, 0.0f, 1.0f);
            }
        }
    }

    /// <summary>
    /// Coroutine that clears every head item's active state and shows the round number. The round
    /// animation plays only outside training; in training isPlaying is already false, so the panel
    /// is disabled at once. The sound plays in every mode, and RoomSetting must not be null.
    /// </summary>
    public IEnumerator ShowCurrentRound(int CurRound)
    {
        NGUIPanel panel = m_NewRoundAnimation.GetComponent<NGUIPanel>();
        panel.enabled = true;

        foreach (KeyValuePair<int, GUI_IngameHeadItem> kp in m_HeadItemDict)
        {
            kp.Value.SetActive(false);
        }
        roundText.text = "" + CurRound;
        if (PlayerInfomation.Instance.RoomSetting.gameMode.Get() != EGameMode.eGameMode_Train)
        {
            m_RoundTitleText.text = "ROUND " + CurRound;
            NGUITools.SetActive(m_RoundTitleText.transform.parent.gameObject, true);
            m_NewRoundAnimation.Play();
        }
        SoundManager.Instance.UISounds.Play("RoundIndicator", gameObject);

        while (m_NewRoundAnimation.isPlaying)
        {
            yield return null;
        }
        panel.enabled = false;

    }

    public void ShowPlayerFloatText(string _text)
    {
        // The float-text prefab is loaded from Resources on each call, and the copy is parented
        // under this HUD.
        GameObject tmp = Instantiate(Resources.Load("UI/FloatNumNGUI"), mTrans.position, Quaternion.identity) as GameObject;
        tmp.transform.parent = mTrans;
        tmp.transform.localPosition = new Vector3(0, -5, -5);
        tmp.transform.localScale = Vector3.one * 2.0f;
        // The object and its first child are both put on the GUI layer so that the UI camera
        // renders them.
        tmp.layer = LayerMask.NameToLayer("GUI");
        tmp.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("GUI");

        FloatNum f = tmp.GetComponent<FloatNum>();
        f.cameraTransform = GameUI.Instance.UICamera.transform;
        f.SetSize(76);
        f.Text = _text;
        f.Type = 2;
    }

    /// <summary>
    /// Shows the text only when the id belongs to the local player.
    /// </summary>
    public void ShowPlayerExp(int _id, int expvalue)
    {
        if (MainGame.Instance.minePlayer.id == _id)
        {
            ShowPlayerFloatText("Exp +" + expvalue);
        }
    }

    /// <summary>
    /// Splits the team's experience across its agents, then scales it by 10 percent per level of
    /// difference. A lower opponent level is forgiven up to 4 levels in PvE or 2 otherwise, and a
    /// higher one raises the reward without a cap. For example, 100 experience over 4 agents is 25;
    /// in PvP at level 3 against the player's level 6, the scale is -3 + 2 = -1, so 25 * 0.9 =
    /// 22.5, which floors to 22.
    /// </summary>
    public void ShowTeamExp(int teamID, int expvalue, int level)
    {
        if (MainGame.Instance.minePlayer.teamId == teamID)
        {
            SRoomSettingInfo room = PlayerInfomation.Instance.RoomSetting;
            float multiploer = (float)expvalue / MainGame.Instance.TeamList[teamID].agents.Count;
            float levelBonus = 1.0f;
            if ((room != null) && (room.gameType.Get() != EGameType.eGameType_DemonRush))
            {
                float levelscale = level - MainGame.Instance.minePlayer.level;
                if (levelscale < 0)
                {
                    if (room.gameMode.Get() == EGameMode.eGameMode_PvE)
                    {
                        levelscale = levelscale + 4;
                    }
                    else 
                    {
                        levelscale = levelscale + 2;
                    }
                    // A deficit within the forgiven range cancels out to 0, so no penalty applies.
                    if (levelscale > 0) 
                    {
                        levelscale = 0;
                    }
                }
                levelBonus = 1.0f + 0.1f * levelscale;
            }
            multiploer *= levelBonus;
            if (multiploer < 0)
            {
                multiploer = 0;
            }
            // In PvE, except DemonRush, the reward is cut to 80 percent when InLock is true for
            // the room's first map.
            if ((room != null) && (room.gameMode.Get() == EGameMode.eGameMode_PvE) && (room.gameType.Get() != EGameType.eGameType_DemonRush) && (PlayerInfomation.Instance.InLock((int)room.mapIDs[0])))
            {
                multiploer *= 0.8f;
            }
            ShowPlayerExp(MainGame.Instance.minePlayer.id, Mathf.FloorToInt(multiploer));
        }
    }

    /// <summary>
    /// Coroutine for the your-turn cue. Outside training it plays the animation and sound; in
    /// training the panel is enabled and then disabled again with nothing played. Any queued
    /// transport enable effect is spawned once on the button.
    /// </summary>
    public IEnumerator ShowMyRound()
    {

        NGUIPanel panel = m_YourTurnAnimation.GetComponent<NGUIPanel>();
        panel.enabled = true;

        if (PlayerInfomation.Instance.RoomSetting.gameMode.Get() != EGameMode.eGameMode_Train)
        {
            m_YourTurnAnimation.Play();
            SoundManager.Instance.UISounds.Play("YourTurn", gameObject);
            yield return new WaitForSeconds(0.1f);
        }

        if (m_ShowTransportVFX)
        {
            m_ShowTransportVFX = false;
            GameObject tmp = Instantiate(m_TransportEnableVFX) as GameObject;
            tmp.transform.position = m_TransportButton.mTrans.position + new Vector3(0, 0, -1);
            tmp.transform.parent = m_TransportButton.mTrans;
        }


        while (m_YourTurnAnimation.isPlaying)
        {
            yield return null;
        }
        panel.enabled = false;
    }

    /// <summary>
    /// Ignored once the game has ended.
    /// </summary>
    private void ShowMenuDelegate(IUIObject obj)
    {
        if (MainGame.Instance.GameEnd)
        {
            return;
        }
        m_PopupMenuPanel.BringIn();
    }

    /// <summary>
    /// Counts how many times the popup has opened and when the latest one opened; SkipDelegate uses
    /// both when the popup closes.
    /// </summary>
    public void ShowDelayTutorial()
    {
        delayStartCount++;
        delayStartTime = Time.realtimeSinceStartup;
        GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Tutorial_Item05"), SkipDelegate);
    }

    /// <summary>
    /// Reopens the popup one frame later, after the one that just closed is gone.
    /// </summary>
    IEnumerator DelayShowTutorial()
    {
        yield return 0;
        ShowDelayTutorial();
    }

    float delayStartTime = 0.0f;
    int delayStartCount = 0;
    /// <summary>
    /// Closing the delay popup advances the tutorial only when it stayed open more than 2 seconds
    /// or has already been shown more than once. Otherwise it reopens: closed after 0.5 seconds on
    /// the first showing, it opens again, and the next close always passes because the count is
    /// then 2.
    /// </summary>
    public void SkipDelegate(PopupEndResult result)
    {
        if (this == null)
        {
            return;
        }

        if (Time.realtimeSinceStartup - delayStartTime > 2.0f || delayStartCount > 1)
        {
            MainGame.Instance.TutoralState = 4;
            // The server receives the tutorial state and then a skip, in that order.
            CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTutorialState(3));
            CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentSkip());
        }
        else
        {
            StartCoroutine(DelayShowTutorial());
        }
    }

    private void SkipDelegate(IUIObject obj)
    {
        // During tutorial state 3 the skip button opens the delay popup instead of skipping.
        if (MainGame.Instance.inTutorial && MainGame.Instance.TutoralState == 3)
        {
            ShowDelayTutorial();
            return;
        }
        CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentSkip());
    }

    private void TransportDelegate(ref POINTER_INFO info)
    {
        // The effect plays on tap or release, but teleport control is enabled only once the
        // player's TranslateRound is at least 3.
        if (info.evt == POINTER_INFO.INPUT_EVENT.TAP || info.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            GameObject tmp = Instantiate(m_TransportUseVFX) as GameObject;
            tmp.transform.position = m_TransportButton.transform.position + new Vector3(0, 0, -1);

            Player tmp_mainPlayer = (Player)MainGame.Instance.minePlayer;
            if (tmp_mainPlayer.TranslateRound >= 3)
            {
                (tmp_mainPlayer).teleportControl = true;
                (tmp_mainPlayer).teleportCardIndex = 99;
            }
        }
    }

    /// <summary>
    /// Wraps around, so 0 becomes 9, and sends the index to the server as a byte.
    /// </summary>
    private void ChangeWeaponLeft(IUIObject obj)
    {
        m_WeaponIdx--;
        if (m_WeaponIdx < 0)
        {
            m_WeaponIdx = 9;
        }
        CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTrainingWeapon((byte)m_WeaponIdx));
    }

    /// <summary>
    /// Wraps around, so 9 becomes 0.
    /// </summary>
    private void ChangeWeaponRight(IUIObject obj)
    {
        m_WeaponIdx++;
        if (m_WeaponIdx > 9)
        {
            m_WeaponIdx = 0;
        }
        CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTrainingWeapon((byte)m_WeaponIdx));
    }

    /// <summary>
    /// Sets each of the five covers to z = -0.5. In dead-eye rooms it then moves the cover back to
    /// z = 1 for empty slots and for slots holding non-VIP items, so only VIP items keep their
    /// cover at -0.5.
    /// </summary>
    void SetItemLock()
    {
        for (int i = 0; i < 5; i++)
        {
            Transform t = m_ItemLock.GetChild(i);
            t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, -0.5f);
            if (PlayerInfomation.Instance.RoomIsDeadEye)
            {
                if (m_CardItems[i].HasItem)
                {
                    if (!m_CardItems[i].IsVIP)
                    {
                        t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, 1.0f);
                    }
                }
                else
                {
                    t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, 1.0f);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the head icon map from the current targets and skips those that are not Players.
    /// Single and Quick games pass false as the isIngame flag to each head item. In PvE, slot 8 is
    /// a shared item under key -1.
    /// </summary>
    public void ResetAgentIcon()
    {
        LogManager.Log_Debug("ResetAgentIcon()");
        m_HeadItemDict.Clear();
        
        int i = 0;
        int k = 0;
        bool isIngame = true;
        if (PlayerInfomation.Instance.RoomSetting!=null)
        {
            if (PlayerInfomation.Instance.RoomSetting.gameType.Get() == EGameType.eGameType_Single || PlayerInfomation.Instance.RoomSetting.gameType.Get() == EGameType.eGameType_Quick)
            {
                isIngame = false;
            }
        }
        for (i = 0; i < MainGame.Instance.targets.Count; i++)
        {
            Player tmp = MainGame.Instance.targets[i] as Player;

            if (tmp == null)
            {
                continue;
            }

            m_HeadItems[k].Set(tmp, isIngame);
            // Add throws if two targets share an id, and more than eight Players would run into
            // slot 8 and beyond.
            m_HeadItemDict.Add(tmp.id, m_HeadItems[k]);
            m_HeadItems[k].SetActive(false);
            k++;
        }

        //clear unused one
        for (i = k; i < 8; i++)
        {
            // Slots k to 7 have no player and are hidden.
            m_HeadItems[i].Hide();
        }
        if (PlayerInfomation.Instance.RoomSetting != null)
        {
            if (PlayerInfomation.Instance.RoomSetting.gameMode.Get() == EGameMode.eGameMode_PvE)
            {
                m_HeadItems[8].Set(null, false);
                m_HeadItems[8].SetActive(false);
                m_HeadItemDict.Add(-1, m_HeadItems[8]);
            }
            else
            {
                m_HeadItems[8].Hide();
            }
        }
        else
        {
            m_HeadItems[8].Hide();
        }

        for(i=0;i<k;i++)
        {
            // k / 2 is integer division, so with 4 players the icons sit at (2, 3, 4, 5) * 4.5,
            // that is 9, 13.5, 18 and 22.5.
            float posx = (4 - k / 2 + i) * 4.5f;
            m_HeadItems[i].transform.localPosition = new Vector3(posx, 0, 3);
        }

        SetIconActivate();

        // Delay markers are cleared only in the first round.
        if (MainGame.Instance.CurRound <= 1)
        {
            ClearDelay();
        }
    }

    /// <summary>
    /// Turns off every head item, then lights the current agent's item. An agent without an entry
    /// lights slot 8 when it is a PvE enemy.
    /// </summary>
    public void SetIconActivate()
    {
        LogManager.Log_Debug("SetIconActivate()");
        //clear state
        foreach (KeyValuePair<int, GUI_IngameHeadItem> kp in m_HeadItemDict)
        {
            kp.Value.SetActive(false);
        }

        if (MainGame.Instance.cur_player == null)
        {
            return;
        }

        if (m_HeadItemDict.ContainsKey(MainGame.Instance.cur_player.id))
        {
            m_HeadItemDict[MainGame.Instance.cur_player.id].SetActive(true);
        }
        else if (PlayerInfomation.Instance.RoomSetting.gameMode.Get() == EGameMode.eGameMode_PvE && MainGame.Instance.cur_player.teamId != MainGame.Instance.minePlayer.teamId)
        {
            m_HeadItems[8].SetActive(true);
        }
    }
    
    /// <summary>
    /// Shows the delay marker only when the head item reports a new delay.
    /// </summary>
    public void CheckUpdateDelay(int AgentID)
    {
        if (m_HeadItemDict.ContainsKey(AgentID))
        {
            if (m_HeadItemDict[AgentID].IsNewDelay())
            {
                m_HeadItemDict[AgentID].ShowDelay(true);
            }
        }
    }

    public void ShowDelay(bool NewDelay)
    {
        // Uses lastPlayerIndex as an index into targets, so it must be in range.
        if (m_HeadItemDict.ContainsKey(MainGame.Instance.targets[MainGame.Instance.lastPlayerIndex].id))
        {
            m_HeadItemDict[MainGame.Instance.targets[MainGame.Instance.lastPlayerIndex].id].ShowDelay(NewDelay);
        }
    }

    public void ClearDelay()
    {
        foreach (KeyValuePair<int, GUI_IngameHeadItem> kp in m_HeadItemDict)
        {
            kp.Value.ClearDelay();
        }
    }
    /// <summary>
    /// While true, Update keeps the aim board following the local player even when no agent is
    /// current.
    /// </summary>
    bool isMineGhostOn = false;
    public void SetGhostUIVisible(bool _active)
    {
        isMineGhostOn = _active;
        if (_active)
        {
            m_GhostUITransform.localPosition = Vector3.down * 1500;
        }
        else
        {
            m_GhostUITransform.localPosition = Vector3.down * 1500;
        }
    }

    /// <summary>
    /// In the tutorial the weapon switch happens locally and only in the weapon-change state while
    /// on weapon 0, or in free-fire state; 1 - index toggles between 0 and 1. In a normal game a
    /// switch request goes to the server unless the player is charging.
    /// </summary>
    private void SwitchWeaponDelegate(IUIObject obj)
    {
        UIButton b = obj as UIButton;
        if (b != null)
        {
            if (MainGame.Instance as MainTutorial)
            {
                MainTutorial mt = (MainGame.Instance as MainTutorial);
                Tutorial_Player player = mt.tutorialPlayer;
                if ((mt.stateflag == MainTutorial.States.eStateWeaponChange && player.wm.CurrentWeaponIndex == 0)
                    || (mt.stateflag == MainTutorial.States.eStateWeaponFireFree))
                {
                    player.wm.SelectWeapon(1 - player.wm.CurrentWeaponIndex);
                    Instance.WeaponSetup(player);
                }
            }
            else
            {
                if (!MainGame.Instance.minePlayer.IsCharging())
                {
                    CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTrySwitchWeapon());
                }
            }
        }
    }
}
