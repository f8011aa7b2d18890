using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PanelManagerCtrl : MonoBehaviour {
	public GameObject[] m_MenuPanels;					//the panel that will be instantiated in pool.
	public GameObject[] m_MenuDialogs;					// the dialogs that will be instantiated in pool.
	/*-- Management Panels, followed by pending delete lists --*/
	PanelPooler<UIPanel> panelPool = null;				/* Pool that stores all created panels */
	PanelPooler<UIPanel> dialogPool = null;				/* Pool that stores all created dialogs */
	Stack<string> panelStack = null;					/* Stack storing current panel path */
	Stack<string> panelToRemove = new Stack<string>();	/* Dismiss candidate */
	private static PanelManagerCtrl m_Instance = null;  // alway point to this object
	public static PanelManagerCtrl Instance {
		get{
			if( m_Instance == null ) {
				Debug.LogError( "Singleton has not yet been instantiated." );
			}
			return m_Instance; 
		}
	}
	[SerializeField] Texture2D[] loadingPic;
	[HideInInspector] public bool isLoading = false;
	
    void OnGUI(){
		if(isLoading){	
			// This resets any scaling matrix so the overlay covers the real screen pixels.
			GUI.matrix = Matrix4x4.TRS ( Vector3.zero, Quaternion.identity, Vector3.one );
			
			GUI.color = new Color(0,0,0,0.8f);
			// loadingPic must hold at least three textures: index 2 is the dimmed full-screen
			// backdrop, index 0 is centred, and index 1 is drawn on both sides of it.
			GUI.DrawTexture (new Rect(0,0,Screen.width,Screen.height), loadingPic[2]);
			GUI.color = Color.white;
			GUI.DrawTexture (new Rect((Screen.width-loadingPic[0].width)/2,
			                          (Screen.height-loadingPic[0].height)/2,
			                          loadingPic[0].width,
			                          loadingPic[0].height),loadingPic[0]);
			GUI.DrawTexture(new Rect((Screen.width-loadingPic[1].width-loadingPic[0].width)/2-loadingPic[0].width,
			                         (Screen.height-loadingPic[1].height)/2,
			                          loadingPic[1].width,
			                          loadingPic[1].height),loadingPic[1]);
			GUI.DrawTextureWithTexCoords(new Rect((Screen.width+loadingPic[1].width+loadingPic[0].width)/2-loadingPic[0].width,
			                         (Screen.height-loadingPic[1].height)/2,
			                          loadingPic[1].width,
			                          loadingPic[1].height),loadingPic[1],new Rect(1,0,-1,-1));
		}
    }	
	
	
	/*-------------------------------------------//
	 *	Init
	//-------------------------------------------*/
    void Awake() {
		// Instance is valid only after this Awake has run; earlier access logs an error and
		// returns null.
		m_Instance = this;
		// find root
		Transform root = gameObject.transform;
		// The topmost ancestor is kept across scene loads, so the whole UI hierarchy survives
		// together with this manager.
		while(root.parent != null){
			root = root.parent;
		}			
		// root never destroy
		DontDestroyOnLoad( root.gameObject );
		// panel
		panelPool = new PanelPooler<UIPanel>(gameObject);
		panelPool.init(ref m_MenuPanels);
		panelPool.objMax = 6;
		panelPool.objMin = 3;
		// dialog
		dialogPool = new PanelPooler<UIPanel>(gameObject);
		dialogPool.init(ref m_MenuDialogs);
		dialogPool.objMax = 6;
		dialogPool.objMin = 3;
		// Init stack
		panelStack = new Stack<string>();
		GUI_OptionMenu.Init();
		
		// The first panel is brought in after both pools and the stack exist, because BringIn uses
		// all three.
		BringIn("Start_Panel");
		
    }
    /*-------------------------------------------//
    *	Public API
    //-------------------------------------------*/
	/** Get a panel from panel pool.
	 * 
	 * @param panelName name of panel.
	 * @return  
	 */
    public static UIPanel GetPanel( string panelName ) {
		return Instance.panelPool.GetObj( panelName );
    }
	/** Get a panel component from panel pool.
	 * 
	 * @param panelName name of panel.
	 * @return  
	 */
	public static T GetPanelComponent<T>( string panelName ) where T : Component {
		// GetObj returns null for an unknown name, so calling GetComponent here would throw,
		// unlike the dialog version.
		return GetPanel(panelName).GetComponent<T>();
	}
	/** Get a dialog from dialog pool.
	 * 
	 * @param diaName name of dialog.
	 * @return  
	 */
	public static UIPanel GetDialog( string diaName ) {
		return Instance.dialogPool.GetObj( diaName );
		
    }	
	/** Get a dialog component from dialog pool.
	 * 
	 * @param diaName name of dialog.
	 * @return  
	 */	
	public static T GetDialogComponent<T>( string diaName ) where T : Component{
		UIPanel dia = GetDialog(diaName);
		if(dia){
			return dia.GetComponent<T>();
		}
		return null;
	}	
    /**
	 * Reset all panel instance.
	 */	
	public static void ClearAll(){
		LogManager.Log_Info("Clear all");
		Instance.panelPool.Clear();
		Instance.dialogPool.Clear();
		Instance.panelStack.Clear();
	}
	/** The top panel object
	 * 
	 * @return 
	 */
	public static UIPanel CurrentPanel{
		get{	
			if(Instance.panelStack.Count > 0){
				return Instance.panelPool.GetObj(Instance.panelStack.Peek());
			}else{
				return null;
			}			
		}
	}
	public static void BringIn(string panelName){
		BringIn(panelName, UIPanelManager.MENU_DIRECTION.Forwards);
	}
	public static void BringIn(string panelName, UIPanelManager.MENU_DIRECTION dir){
		// Bringing in the panel that is already on top would push a duplicate and queue the
		// visible panel for release.
		if(CurrentPanel != null && panelName == CurrentPanel.name){
			LogManager.Log_Error("Bring in the same panel twice is not allowed!");
			return;
		}
		NGUICamera.selectedObject = null;
		UIPanel p = Instance.panelPool.GetObj(panelName);
        if ( p != null ) {
			LogManager.Log_Info( "Bring In: " + panelName );
			// hide current
			if(Instance.panelStack.Count > 0){
				UIPanel last = GetPanel(Instance.panelStack.Peek());
				Instance.panelToRemove.Push(last.name);
				// Delegates are added to both dismiss transitions because removal must happen
				// whichever direction later finishes. Each call adds the delegate again, which is
				// harmless because an emptied queue makes later calls do nothing.
				last.GetTransition((int)UIPanelManager.SHOW_MODE.DismissForward).AddTransitionEndDelegate(Instance.removeAfterDismiss);
				last.GetTransition((int)UIPanelManager.SHOW_MODE.DismissBack).AddTransitionEndDelegate(Instance.removeAfterDismiss);
				last.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
			}
			// show new
			Instance.panelStack.Push(panelName);
			p.BringIn();
		}else{
			LogManager.Log_Error("Bring in "+panelName+" failed, obj not found!");
		}
    }
	IEnumerator bringin(string panelName){
    	NGUICamera.selectedObject = null;
    	// Waiting one frame lets the cleared selection take effect before the panels change.
    	yield return null;
		UIPanel p = Instance.panelPool.GetObj(panelName);
        if ( p != null ) {
			LogManager.Log_Info( "Bring In: " + panelName );
			// hide current
			if(Instance.panelStack.Count > 0){
				UIPanel last = GetPanel(Instance.panelStack.Peek());
				Instance.panelToRemove.Push(last.name);
				last.GetTransition((int)UIPanelManager.SHOW_MODE.DismissForward).AddTransitionEndDelegate(Instance.removeAfterDismiss);
				last.GetTransition((int)UIPanelManager.SHOW_MODE.DismissBack).AddTransitionEndDelegate(Instance.removeAfterDismiss);
				last.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
			}
			// show new
			Instance.panelStack.Push(panelName);
			p.BringIn();
		}else{
			LogManager.Log_Error("Bring in "+panelName+" failed, obj not found!");
		}
		yield break;
	}
	
	/** Bring in a panel and pop current panel off to destroy.
	 * 
	 * @param panelName the new panel current scene want to switch to.
	 */
	public static void Replace (string panelName){
		NGUICamera.selectedObject = null;
		Instance.StartCoroutine(Instance.ShowLoading());
		UIPanel p = Instance.panelPool.GetObj(panelName);
        if ( p != null ) {
			LogManager.Log_Info( "Bring In: " + panelName );
			// hide current
			if(Instance.panelStack.Count > 0){
				// Replace pops the current panel, so Back later skips it; BringIn only peeks, so
				// the covered panel stays on the stack.
				UIPanel current = GetPanel(Instance.panelStack.Pop());
				Instance.panelToRemove.Push(current.name);
				current.GetTransition((int)UIPanelManager.SHOW_MODE.DismissForward).AddTransitionEndDelegate(Instance.removeAfterDismiss);
				current.GetTransition((int)UIPanelManager.SHOW_MODE.DismissBack).AddTransitionEndDelegate(Instance.removeAfterDismiss);
				current.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
			}
			// show new
			Instance.panelStack.Push(panelName);
			p.BringIn();
		}else{
			LogManager.Log_Error("Bring in "+panelName+" failed, obj not found!");
		}
	}
	
	/** move back to the last panel.
	 * 
	 */
	public static void MoveBack(){
		Instance.StartCoroutine(Instance.ShowLoading());
		Instance.StartCoroutine(Instance.moveback());
	}
	IEnumerator moveback(){
    	NGUICamera.selectedObject = null;
		// The panel change is delayed briefly while ShowLoading is already blocking input.
		yield return new WaitForSeconds(0.1f);
		// Peek throws on an empty stack; the last panel is never popped, so it stays shown.
		LogManager.Log_Info("MoveBack. Current: "+Instance.panelStack.Peek());
		if(Instance.panelStack.Count > 1){
			UIPanel current = GetPanel(Instance.panelStack.Pop());
			Instance.panelToRemove.Push (current.gameObject.name);
			current.GetTransition((int)UIPanelManager.SHOW_MODE.DismissBack).AddTransitionEndDelegate(Instance.removeAfterDismiss);
			current.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
			if(Instance.panelStack.Count > 0){
				UIPanel next = GetPanel(Instance.panelStack.Peek());
				next.StartTransition(UIPanelManager.SHOW_MODE.BringInBack);
			}
		}
		// The last panel always stays on the stack, so Peek here has an entry to read.
		LogManager.Log_Info("Current "+Instance.panelStack.Peek());
		yield break;
    }
    /** bring back to panel specified in param.
     * Bring back.
	 * @param panelName name of target.
	 */
	public static void MoveBackTo(string panelName){
		Instance.StartCoroutine(Instance.ShowLoading());
		NGUICamera.selectedObject = null;
		LogManager.Log_Info("MoveBackTo: "+panelName +". Current: "+Instance.panelStack.Peek());
		// the stack should never be empty
		if(Instance.panelStack.Count > 0){
			// Before target appear, remove them
			if(Instance.panelStack.Peek() == panelName){
				LogManager.Log_Info("Current "+Instance.panelStack.Peek());
				return;
			}else if(Instance.panelStack.Contains(panelName)){
				UIPanel current = GetPanel(Instance.panelStack.Pop());
				Instance.panelToRemove.Push (current.gameObject.name);
				current.GetTransition((int)UIPanelManager.SHOW_MODE.DismissBack).AddTransitionEndDelegate(Instance.removeAfterDismiss);
				current.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
				// find target
				while(Instance.panelStack.Count > 0){
					if(Instance.panelStack.Peek() == panelName){
						UIPanel next = GetPanel(Instance.panelStack.Peek());
						next.StartTransition(UIPanelManager.SHOW_MODE.BringInBack);
						break;
					}else{
						Instance.panelPool.ReleaseObj(Instance.panelStack.Pop());
					}
				}
			}
			
		}
		LogManager.Log_Info("Current "+Instance.panelStack.Peek());
	}	

	/** Pop current panel off and destroy it. So if panel is open, close button need to use this func.
	 * @param currentPanelName
	 */
	public static void Dismiss(string currentPanelName){
		NGUICamera.selectedObject = null;
		LogManager.Log_Info("Dismiss: "+currentPanelName);
		// A name mismatch is only logged; the real top of the stack is always the panel that gets
		// popped.
		if(!Instance.panelStack.Peek().Equals(currentPanelName)){
			LogManager.Log_Warn("Wrong current obj Assumed: "+ currentPanelName +" Actual: "+Instance.panelStack.Peek());
		}
		// Dismiss does not queue the name in panelToRemove, so its delegates release only names
		// queued elsewhere.
		UIPanel uv = Instance.panelPool.GetObj(Instance.panelStack.Pop());
		uv.GetTransition((int)UIPanelManager.SHOW_MODE.DismissForward).AddTransitionEndDelegate(Instance.removeAfterDismiss);
		uv.GetTransition((int)UIPanelManager.SHOW_MODE.DismissBack).AddTransitionEndDelegate(Instance.removeAfterDismiss);
		uv.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
		return;
	}

	/** show dialog
	 * @param diaName 
	 */
	public static void ShowDialog(string diaName){
		NGUICamera.selectedObject = null;
		UIPanel p = Instance.dialogPool.GetObj(diaName);
		if(p != null){
			LogManager.Log_Info( "Bring In: " + diaName );
			p.BringIn();
		}else{
			LogManager.Log_Error("Bring in "+diaName+" failed, dialog not found!");
		}
	}
	/// <summary>
	/// This does not clear NGUICamera.selectedObject, so the current selection survives.
	/// </summary>
	public static void ShowDialogNofocus(string diaName){
		UIPanel p = Instance.dialogPool.GetObj(diaName);
		if(p != null){
			LogManager.Log_Info( "Bring In: " + diaName );
			p.BringIn();
		}else{
			LogManager.Log_Error("Bring in "+diaName+" failed, dialog not found!");
		}
	}
	
	/** Dismiss an dialog
	 * @param diaName
	 */
	public static void DismissDialog(string diaName){
		NGUICamera.selectedObject = null;
		UIPanel p = Instance.dialogPool.GetObj(diaName);
		if(p != null){
			LogManager.Log_Info("Dismiss: "+diaName);
			p.Dismiss();
		}else{
			LogManager.Log_Error("Dismiss "+diaName+" failed, dialog not found!");
		}		
	}
	
	/** Destory a dialog, not for pool obj.
	 * Because the obj is in pool, it can't be accessed by obj name in dialog. so
	 * can not simply use Destroy().
	 * @param diaName
	 */
	public static void DestroyDialog(string diaName){
		NGUICamera.selectedObject = null;
		UIPanel p = Instance.dialogPool.GetObj(diaName);
		if(p != null){
			LogManager.Log_Info("Dismiss: "+diaName);
			Instance.panelToRemove.Push(diaName);
			p.GetTransition((int)UIPanelManager.SHOW_MODE.DismissForward).AddTransitionEndDelegate(Instance.removeAfterDismiss);
			p.GetTransition((int)UIPanelManager.SHOW_MODE.DismissBack).AddTransitionEndDelegate(Instance.removeAfterDismiss);
			p.Dismiss();
		}else{
			LogManager.Log_Error("Dismiss "+diaName+" failed, dialog not found in pool!");
		}			
	}
	public static void DestroyDialogNoDismiss(string diaName){
		NGUICamera.selectedObject = null;
		UIPanel p = Instance.dialogPool.GetObj(diaName);
		if(p != null){
			LogManager.Log_Info("Dismiss: "+diaName);
			Instance.panelToRemove.Push(diaName);
			// Called directly with no transition, releasing everything that is queued right away.
			Instance.removeAfterDismiss(null);
		}else{
			LogManager.Log_Error("Dismiss "+diaName+" failed, dialog not found in pool!");
		}			
	}
	public static void DestroyDialogNofocus(string diaName){
		UIPanel p = Instance.dialogPool.GetObj(diaName);
		if(p != null){
			LogManager.Log_Info("Dismiss: "+diaName);
			Instance.panelToRemove.Push(diaName);
			p.GetTransition((int)UIPanelManager.SHOW_MODE.DismissForward).AddTransitionEndDelegate(Instance.removeAfterDismiss);
			p.GetTransition((int)UIPanelManager.SHOW_MODE.DismissBack).AddTransitionEndDelegate(Instance.removeAfterDismiss);
			p.Dismiss();
		}else{
			LogManager.Log_Error("Dismiss "+diaName+" failed, dialog not found in pool!");
		}			
	}
	/** Hard version of dismiss, only used when the panel is not on the stack.
	 * Don't use it for pop
	 * @param panelName
	 */
	public static void DestroyPanel( string panelName){
		NGUICamera.selectedObject = null;
		UIPanel p = Instance.panelPool.GetObj(panelName);
		if(p != null){
			LogManager.Log_Info("Dismiss: "+panelName);
			Instance.panelToRemove.Push(panelName);
			p.GetTransition((int)UIPanelManager.SHOW_MODE.DismissForward).AddTransitionEndDelegate(Instance.removeAfterDismiss);
			p.GetTransition((int)UIPanelManager.SHOW_MODE.DismissBack).AddTransitionEndDelegate(Instance.removeAfterDismiss);
			p.Dismiss();			
		}else{
			LogManager.Log_Error("Dismiss "+panelName+" failed, panel not found in pool!");
		}
	}
	/**
	 * Delegate for transition end
	 * This func remove candidate from the stack after transition end.
	 */
	void removeAfterDismiss(EZTransition trans){
		// Every transition-end callback drains the whole pending list, not just the panel whose
		// transition ended, so one dismissal can release several queued panels at once.
		while(panelToRemove.Count > 0){
			string panelName = panelToRemove.Pop();
			LogManager.Log_Debug("Removing UI : "+panelName);
			// Panels and dialogs share this queue; the "_Panel" name suffix is the only thing that
			// routes a name to the correct pool.
			if( panelName.EndsWith("_Panel")){
				panelPool.ReleaseObj(panelName);
			}else{
				dialogPool.ReleaseObj(panelName);
			}
		}
	}
	/// <summary>
	/// Repeated calls while already loading return immediately, so the saved mask is never
	/// overwritten by the zero mask.
	/// </summary>
	IEnumerator ShowLoading(){
		if(isLoading){
			yield break;
		}
		isLoading = true;
		NGUICamera currentCam = GameCamera.mainUI.GetComponent<NGUICamera>();
		LayerMask lm = currentCam.eventReceiverMask;
		// A zero mask makes the UI camera ignore all input for 0.85 s, matching the time the
		// overlay is drawn.
		currentCam.eventReceiverMask = 0;
		yield return new WaitForSeconds(0.85f);
		currentCam.eventReceiverMask = lm;
		isLoading = false;
	}
	class PanelData <ObjType> where ObjType: MonoBehaviour{
		public GameObject prefab;			// the prefab of this obj
		public GameObject instance;			// instance of prefab
		public ObjType obj;				//the reference to current panel
		public int rc;

		public PanelData(){
		}
		public void Init(GameObject objPrefab) {
			prefab = objPrefab;
			obj = null;
			instance = null;
			rc = 0;
		}
		public void Deinit(){
			if( instance != null ) {
				GameObject.Destroy( instance );
			}
			rc = 0;
			instance = null;
			obj = null;
		}
	}
	class PanelPooler <ObjType> where ObjType: MonoBehaviour{
		public GameObject root;								/* The root object of pool */
		Dictionary<string, PanelData<ObjType>> pool = null;	/* A pool to store panels */
		List<string> genSeq = null;							/* A record the panel instanace record */
		private int poolMax = 3;							/* Max num of objects stored in pool */
		private int poolMin = 1;							/* Min num of objects stored in pool. When released, all objects to release will keep at least 1 instance */
		//---------------------------------------------------
		public PanelPooler(GameObject poolerRoot){
			root = poolerRoot;
		}
		public int objMax{
			get{
				return poolMax;
			}
			set{
				// The max is never allowed below the current min. Awake sets objMax before objMin
				// for this reason: 6 then 3 gives max 6 and min 3, while the reverse order would
				// clamp min 3 to the old max of 3.
				if(value > poolMin){
					poolMax = value;
				}else{
					poolMax = poolMin;
				}
			}
		}
		public int objMin{
			get{
				return poolMin;
			}
			set{
				// The min is clamped to the current max, so it can never exceed it.
				if(value > poolMax){
					poolMin = poolMax;
				}else{
					poolMin = value;
				}
			}
		}
		private int poolSize{
			get{
				return genSeq.Count;
			}
		}
		/** Init a panel pool as following steps.
		 * 1. Check all members have instantiated.
		 * 2. Register panel prefabs by name.
		 * 
		 * @param panelPrefabs contains all panel prefabs.
		 * @return suc or not
		 */
		public bool init(ref GameObject[] panelPrefabs){
			// 1.
			if(pool == null)
				pool = new Dictionary<string, PanelData<ObjType>>();
			if(genSeq == null)
				genSeq = new List<string>();
			// 2.
			for(int i = 0, j = panelPrefabs.Length; i < j; i++){
				if(panelPrefabs[i] != null){
					PanelData<ObjType> newPanel = new PanelData<ObjType>();
					newPanel.Init(panelPrefabs[i]);
					// Dictionary.Add throws on a duplicate prefab name, since every name must map
					// to exactly one entry.
					pool.Add(panelPrefabs[i].name, newPanel);
				}
			}
			return true;
		}

		/** Deinint the instance obj in panel and reset panel data.
		 */
		public void Clear(){
			List<string> tmp = new List<string>(pool.Keys);
			foreach( string panelName in tmp ) {
				pool[panelName].Deinit();
			}
			genSeq.Clear();
            // Clear keeps the registered prefabs and only destroys their instances, so the pool
            // can be reused without calling init again.
            System.GC.Collect();
		}
		//--------------------------------------------------
		//					Retrive object
		//--------------------------------------------------
		/** Release object to make pool size smaller than limit.
		 */
		private void Drain(){
			LogManager.Log_Debug("Drain start");
			int i = 0;
			// When the pool is at or above poolMax, evict the oldest entries until only poolMin
			// remain; otherwise evict just the oldest one. Example: 6 entries with poolMax 6 and
			// poolMin 3 evicts the first 3; 4 entries with poolMax 6 evicts 1.
			for(int j = genSeq.Count >= poolMax ? genSeq.Count - poolMin : 1 ; i < j ; i++){
				string dc = genSeq[i];
				pool[dc].Deinit();
			}
			// Removes exactly the entries that were deinitialised, since i ends at the loop bound.
			genSeq.RemoveRange(0, i);
		}
		/** Returning object available in pool and increase instance counter.
		 * If the obj have never accessed
		 * 		Instantinate the obj
		 * 		Increase instance counter to 1
		 * If obj is not null, just increase instance counter and update obj.
		 * @param objName
		 * @return object
		 */
		public ObjType GetObj(string panelName){
			PanelData<ObjType> temp = new PanelData<ObjType>();
			// On a miss, TryGetValue sets temp to null, so the return below yields null.
			if(pool.TryGetValue(panelName, out temp)){
				if(temp.obj == null ){
					// Draining happens before the new instance is added, so a newly created panel
					// is never evicted by its own creation.
					if(poolSize >= poolMax){
						Drain();
					}
					// create an instance
					temp.instance = UnityEngine.Object.Instantiate(temp.prefab) as GameObject;
					if(temp.instance){
						// Update pool status.
						genSeq.Add(panelName);
						// The instance is renamed to the pool key so that last.name and
						// current.name can later be pushed into panelToRemove and resolved back to
						// the same pool entry.
						temp.instance.name = panelName;
						Transform trans = temp.instance.transform;
						trans.parent = root.transform;
						temp.instance.layer = root.layer;
						temp.obj = temp.instance.GetComponent<ObjType>();
						temp.rc++;
						// write back
						pool[panelName] = temp;
					}			
				}else{
					// Update pool status. Delete the position panelname appear and add the name to the last.
					temp.rc++;
					// genSeq stays in least-recently-used order: touching an existing object moves
					// its name to the end, so Drain always evicts from the front.
					int index = genSeq.FindIndex(s => s == panelName);
					if(index >= 0){
						genSeq.RemoveAt(index);
					}
					genSeq.Add(panelName);					
				}
			}else{
				LogManager.Log_Error("Pool object not found: "+panelName );
			}
			return temp != null ? temp.obj : null;
		}

		public void ReleaseObj(string panelName){
			PanelData<ObjType> temp = new PanelData<ObjType>();
			// Releasing an object that was never created, or is already released, only logs a
			// warning.
			if(pool.TryGetValue(panelName, out temp) && temp.instance != null ){
				// Make pool obj unavailable
				pool[panelName].Deinit();
				// Update pool status.
				genSeq.Remove(panelName);
			}else{
				LogManager.Log_Warn("Pool object not found or already released: "+ panelName );
			}			
		}
	}

}
