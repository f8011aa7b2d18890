/*
 * Tutorial hint step tied to a numeric ID: it shows only while PanelTutorial's state equals ID and
 * listens for state changes to show or hide itself. Clicking its button while it is shown advances
 * the state to ID + 1; if this is the last hint, reaching ID + 1 sets CompleteFlag. Showing
 * toggles the panel, the arrow renderer and the colliders under m_ColliderGroup together, and an
 * active hint animates its arrow downward in a loop.
 */
using UnityEngine;

public class Tutorial_ToolTip : MonoBehaviour {
	
	public int ID;

    [SerializeField]
    private XUIButton m_Button;
    [SerializeField]
    private NGUIPanel m_Panel;
    [SerializeField]
    private Transform m_Arrow;
    [SerializeField]
    private Transform m_ColliderGroup;
    [SerializeField]
    private bool m_IsLast;	
	[SerializeField]
    private bool m_SkipThis;
	
	protected bool m_InActive;
	
	// Use this for initialization
	protected virtual void Start () 
	{
		if(m_Button != null)
		        m_Button.AddClickDelegate(ClickDelegate);

	    if (PanelTutorial.Instance.StateFlag != ID)
	        SetActive(false);
	    else
	    {
	        SetActive(true);
	    }

        PanelTutorial.Instance.onStateUpdate += OnStateUpdate;

	    // A skip step hides itself at once and advances the state, but only if it was the current
	    // step.
	    if(m_SkipThis && m_InActive)
	    {
		    SetActive(false);
		    PanelTutorial.Instance.SetTutorialState(ID + 1);
	    }

        m_Arrow.localScale = new Vector3(1.6f, 1.6f, 1.6f);
	}
	
	void OnDestroy () 
	{
        PanelTutorial.Instance.onStateUpdate -= OnStateUpdate;
	}
	
	void OnDisable()
    {
		if(m_InActive)
	    {
		    // Being disabled while this is the current step resets the tutorial state to 0.
		    PanelTutorial.Instance.SetTutorialState(0);
	    }
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if(!m_InActive)
	        return;

        if (m_Arrow != null)
        {
            // The arrow moves down 1.8 units per second and snaps back to (0, 0, -1) once it is
            // more than 1.4 from its parent's origin.
            m_Arrow.Translate(Vector3.down * Time.deltaTime * 1.8f);

            if (m_Arrow.localPosition.magnitude > 1.4f)
                m_Arrow.localPosition = new Vector3(0, 0, -1);
        }
	}

	public virtual void SetActive(bool _active)
    {
        m_InActive = _active;

        if (m_Panel != null)
        {
            m_Panel.enabled = _active;
			m_Arrow.renderer.enabled = _active;
        }
		
        if (m_ColliderGroup != null)
        {
            var colliders = m_ColliderGroup.gameObject.GetComponentsInChildren<BoxCollider>(true);
            foreach (var col in colliders)
                col.enabled = _active;
            m_ColliderGroup.gameObject.SetActiveRecursively(_active);
        }
    }

    private void ClickDelegate(GameObject go)
    {
		if(m_InActive)
	    {
		    SetActive(false);
		    PanelTutorial.Instance.SetTutorialState(ID+1);
	    }
	}

    private void OnStateUpdate(int state)
    {
        // !this is true once the Unity object is destroyed, so a stale handler unsubscribes itself
        // instead of touching the object.
        if (!this)
        {
            PanelTutorial.Instance.onStateUpdate -= OnStateUpdate;
            return;
        }

        if (state == ID)
        {
            SetActive(true);
            PanelTutorial.Instance.FindFlag = true;
        }
        else
        {
            SetActive(false);

            if (state == ID + 1 && m_IsLast)
                PanelTutorial.Instance.CompleteFlag = true;
        }
    }
}
