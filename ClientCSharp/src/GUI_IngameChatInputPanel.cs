/*
 * Toggles an in-game chat input panel, pausing the game while it is open and resuming it when
 * closed. The IsActive setter is the single path for opening and closing, and it calls showChat or
 * hideChat only when the value actually changes. The chat button click, the Start controller
 * button, a touch outside the panel's controls, or Escape can each flip it, and DisableChat closes
 * it and stops Update from reacting at all. Transitions wired in Start give the input field focus
 * after transitions 0 and 1 end and remove it after 2 and 3.
 */
using UnityEngine;

public class GUI_IngameChatInputPanel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it refers to the most recently started panel and is null before that.
    /// </summary>
    public static GUI_IngameChatInputPanel instance = null;

    [SerializeField]
    private NGUIInput            m_InputField;
    [SerializeField]
    private NGUIImageButton        m_ChatButton;
    
    /// <summary>
    /// Transform of the chat button's target graphic; its Y scale is positive while the chat is
    /// open and negative while it is closed, mirroring it vertically.
    /// </summary>
    private Transform            m_ChatButtonDirection;
    private UIPanel                panel;
    private GUI_Chat            chatPanel;
    
    private bool                m_IsActive;
    public bool IsActive
    {
        get { return m_IsActive; }
        set
        {
            // Assigning the current value again does nothing, so PauseGame or ResumeGame and the
            // panel transitions are not repeated.
            if (m_IsActive != value) {
                m_IsActive = value;

                if (m_IsActive) {
                    showChat();
                }
                else {
                    hideChat();
                }
            }
        }
    }

    void Start()
    {
        instance = this;
        panel                        = GetComponent<UIPanel>();
        // Requires the parent object to carry GUI_Chat, which is used to send the chat when the
        // Start button closes the panel.
        chatPanel                    = transform.parent.GetComponent<GUI_Chat>();
        m_ChatButton.GetComponent<XUIButton>().AddClickDelegate(OnChatSwitch);
        m_ChatButtonDirection        = m_ChatButton.target.transform;
        
        // The panel must define at least four transitions for these indices to exist.
        panel.GetTransition(0).AddTransitionEndDelegate(selectOn);
        panel.GetTransition(1).AddTransitionEndDelegate(selectOn);
        panel.GetTransition(2).AddTransitionEndDelegate(selectOff);
        panel.GetTransition(3).AddTransitionEndDelegate(selectOff);
    }

    /// <summary>
    /// Set only by DisableChat and never cleared here, so once set Update stops toggling the chat
    /// for the life of this component.
    /// </summary>
    private bool Hidden;
    public void DisableChat()
    {
        IsActive = false;
        NGUITools.SetActive(m_ChatButton.gameObject, false);
        Hidden = true;
        return;
    }
    // Update is called once per frame
    void Update()
    {
        if (Hidden)
            return;

        if (MainGame.Instance != null && MainGame.Instance.GameStart) {
            // Ignored while the local player is charging; only this Start-button path calls
            // SendChat when closing, while the button, touch and Escape paths just close.
            if (InputController.Instance.isButtonUp(InputController.ControllerButtons.Start) && MainGame.Instance.minePlayer.IsCharging() == false) {
                IsActive = !IsActive;
                if(IsActive == false)
                {
                    chatPanel.SendChat(false);
                }
            }

            if (m_IsActive) {
                if (InputController.Instance.isButtonDown(InputController.ControllerButtons.Touched)) {
                    // A touch closes the chat only on empty space or on objects with none of these
                    // NGUI components, and never on the chat button (left to OnChatSwitch) or an
                    // object named "SendBtn".
                    if (NGUICamera.hoveredObject == null || (NGUICamera.hoveredObject.GetComponent<NGUIPopupList>() == null && NGUICamera.hoveredObject.GetComponent<NGUIInput>() == null && NGUICamera.hoveredObject.GetComponent<NGUIEventListener>() == null)) {
                        if (NGUICamera.hoveredObject == null ||
                            (NGUICamera.hoveredObject                != m_ChatButton.gameObject &&
                            NGUICamera.hoveredObject.name            != "SendBtn")) {
                            IsActive = false;
                        }
                    }
                }
                
                if (Input.GetKeyUp(KeyCode.Escape)) {
                    IsActive = false;
                }
            }
        }
    }

    private void OnChatSwitch(GameObject go)
    {
        if (MainGame.Instance != null && MainGame.Instance.GameStart) {
            if(MainGame.Instance.minePlayer.IsCharging() == false)
                IsActive = !IsActive;
        }
        
        // Clears the NGUI selection so the chat button does not stay selected after the click.
        if (NGUICamera.selectedObject == m_ChatButton.gameObject)
        {
            NGUICamera.selectedObject = null;
        }
    }

    private void showChat()
    {
        // The panel still opens when no MainGame exists; only the pause is skipped.
        if (MainGame.Instance) {
            MainGame.Instance.PauseGame();
        }

        panel.BringIn();

        Vector3 s = m_ChatButtonDirection.localScale;
        // Abs makes the flip repeatable: -1 becomes 1 and 1 stays 1.
        s.y = Mathf.Abs(s.y);
        m_ChatButtonDirection.localScale = s;
    }

    private void hideChat()
    {
        if (MainGame.Instance) {
            MainGame.Instance.ResumeGame();
        }

        panel.Dismiss();

        Vector3 s = m_ChatButtonDirection.localScale;
        // Always negative afterwards: 1 becomes -1 and -1 stays -1.
        s.y = Mathf.Abs(s.y) * -1.0f;
        m_ChatButtonDirection.localScale = s;
    }

    private void selectOff(EZTransition trans)
    {
        m_InputField.selected = false;
    }

    private void selectOn(EZTransition trans)
    {
        m_InputField.selected = true;
    }
}
