/*
 * Runs one battle scene: it holds the agents in turn order, the live bullets, the ground objects
 * and the team data, and other code reaches it through the static Instance set in Awake. Start
 * measures the destructible terrain to fix the level bounds and the constants that GetNewVec and
 * SwitchTransform use for the wrapped map. It then plays any intro animation and afterwards tells
 * the server this client is ready. StartGame sets each agent's facing and the team count.
 * SetCurrentPlayer hands control to one agent and restarts the turn timer, which Update counts
 * down and NextPlayer refills. EndGame sorts players into winners and losers, then leaves the
 * scene at once or after WinAnim.
 */
using GameMode = EGameMode;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MainGame : MonoBehaviour {
	
	public LayerMask PhysicLayer = 0;
	
	/// <summary>
	/// Set in Awake; the class's own methods also go through it, as in Instance.multBulletPos and
	/// Instance.minePlayer.
	/// </summary>
	public static MainGame Instance;
	
	[HideInInspector]
	public List<DestructableTerrain> terrains = new List<DestructableTerrain>();
	
	public Texture smallMapTexture;
	
	[HideInInspector]
	public int lastPlayerIndex = -1;
	
	[HideInInspector]
	public int curPlayerIndex = -1;
	
	/// <summary>
	/// NextPlayer sorts this list in place on the turn after SetRound, so stored indexes into it
	/// are remapped there.
	/// </summary>
	public List<Agent> targets = new List<Agent>();
	
	/// <summary>
	/// SetCurrentPlayer destroys these when a valid turn starts, and EndGame explodes them.
	/// </summary>
	public List<Bullet> bullets = new List<Bullet>();
	
	/// <summary>
	/// Cleared each time SetCurrentPlayer starts a valid turn.
	/// </summary>
	public Dictionary<int, Vector3> multBulletPos = new Dictionary<int, Vector3>();
	
	/// <summary>
	/// Update sets this to null when the timer runs out, but leaves curPlayerIndex unchanged.
	/// </summary>
	public Agent cur_player;
	
	[HideInInspector]
	public Agent minePlayer;
	
	[HideInInspector]
	public TeamInfo[] TeamList = new TeamInfo[16];
	
	[HideInInspector]
	public List<GroundObject> groundObj = new List<GroundObject>(); // 地上物件資料

	// 相機/鏡頭
	protected CameraScrolling cameraScrolling;
	
	[SerializeField]
	private SpriteText roundText;
	
	[HideInInspector]
	public bool GameStart = false;
	
	[HideInInspector]
	public bool GameEnd = false;
	
	// 鏡頭選取
	private int selected;
	
	[HideInInspector]
	public int teamCount = 0;
	
	[HideInInspector]
	public bool TimerGo = false;
	
	[HideInInspector]
	public Vector3 mousePosition = Vector3.zero;
	protected Vector3 lastMousePosition = Vector3.zero;
	
	// 回合時間
	public float TimeForRound = 12.0f;
	/// <summary>
	/// Seconds left in the current turn.
	/// </summary>
	private float Timer = 0;
	
	[HideInInspector]
	public SoundSet sound = null;
	
	protected AudioSource aimSound = null;
	protected AudioSource countSound = null;
	
	[HideInInspector]
	public bool GamePaused = false;
	
	public Transform markObj = null;
	
	public string MusicBundleName = string.Empty;
	public string AmbBundleName = string.Empty;
	
	// 遊戲結束處理
	[HideInInspector]
	public int EndFlag = 0;
	
	[HideInInspector]
	public int CurRound = 0;
	
	[HideInInspector]
    public Bullet.BT_TYPE EffectAfterExplode_Type = Bullet.BT_TYPE.BT_TYPE_NULL;
	
	[HideInInspector]
	public float wind = 0.0f;
	
	[HideInInspector]
	public WindParticle windEffect = null;
	
	[HideInInspector]
	public bool Fog = false;
	
	public bool playIntroduction = false;
	
	/// <summary>
	/// When true, the flat level's x axis is wrapped onto a circle in the x-z plane; see GetNewVec.
	/// </summary>
	public bool rotateMap = false;
	
	[HideInInspector]
	public bool inTutorial;
	
	/// <summary>
	/// In the tutorial, below 3 Update holds the timer until the player shoots, and at 2 or more
	/// NextPlayer may show the translate button.
	/// </summary>
	[HideInInspector]
	public int TutoralState = 0;
	
	public Transform IntroAnimObject;
	
	/// <summary>
	/// Leftmost terrain x, set in Start.
	/// </summary>
	[HideInInspector]
	public float X1;
	
	/// <summary>
	/// x of the circle centre used by the wrapped map.
	/// </summary>
	[HideInInspector]
	public float XO;
	
	/// <summary>
	/// z of the circle centre, and also the radius at which z = 0 lands.
	/// </summary>
	[HideInInspector]
	public float ZO;
	
	/// <summary>
	/// Terrain width, which is the circumference of the wrapped map at z = 0.
	/// </summary>
	[HideInInspector]
	public float Len;
	
	
	[HideInInspector]
	public WeatherManager weatherSystem;
	
	[HideInInspector]
	public int PvEDifficulty;
	
	#region Functions
	/// <summary>
	/// With rotateMap, x becomes an angle of (x − X1)/Len turns, and |z − ZO| becomes the radius
	/// around (XO, ZO); y passes through unchanged. Example: Len = 100 gives ZO ≈ 15.92. Then x =
	/// X1 + 25, z = 0 gives an angle of π/2, mapping to (XO, y, ≈31.83), while x = X1 maps to (XO +
	/// 15.92, y, 15.92).
	/// </summary>
	public Vector3 GetNewVec(float _x, float _y, float _z)
	{
		Vector3 vec;
		if(rotateMap)
		{
			vec.x = Mathf.Cos((_x - X1) / Len * 2f * Mathf.PI) * Mathf.Abs(_z - ZO) + XO;
			vec.y = _y;
			vec.z = Mathf.Sin((_x - X1) / Len * 2f * Mathf.PI) * Mathf.Abs(_z - ZO) + ZO;
		}
		else
		{
			vec.x = _x;
			vec.y = _y;
			vec.z = _z;
		}
		return vec;
	}
	
	/// <summary>
	/// Places the transform through GetNewVec and turns it about y by −360 × (x − X1)/Len − 90
	/// degrees before applying in_rotation, so it follows the circle. x = X1 gives −90°, and
	/// halfway gives −270°.
	/// </summary>
	public void SwitchTransform(Transform out_transform, Vector3 in_position, Quaternion in_rotation)
	{
		if(rotateMap)
		{
			out_transform.position = GetNewVec(in_position.x, in_position.y, in_position.z);
			out_transform.rotation = Quaternion.AngleAxis((in_position.x - X1)/Len * -360.0f - 90.0f, Vector3.up) * in_rotation;
		}
		else
		{
			out_transform.position = in_position;
			out_transform.rotation = in_rotation;
		}
	}
	
	/// <summary>
	/// 取得剩餘時間
	/// </summary>
	/// <returns></returns>
	public float GetTime()
	{
		return Timer;
	}
	
	/// <summary>
	/// 剩餘時間歸零
	/// </summary>
	public void LeaveTime ()
	{
		// Caps Timer at 2 seconds so the turn ends shortly; a value already at or below 2 is kept.
		if (Timer > 2.0f)
			Timer = 2.0f;
	}

	/// <summary>
	/// An out-of-range index such as -1 clears the current agent without restarting the timer or
	/// removing bullets. For a valid index, the timer restarts and bullets are destroyed. The
	/// camera follows the new agent unless the intro is playing or, under fog, the agent is on
	/// another team. Control moves from the old agent to the new one, and the player UI is shown
	/// only when the new agent is the local one.
	/// </summary>
	public void SetCurrentPlayer(int _index)
	{
		EffectAfterExplode_Type = Bullet.BT_TYPE.BT_TYPE_NULL;
		
		Agent _new = null;
		if (_index >= 0 && _index < targets.Count) 
		{
			Instance.multBulletPos.Clear();
			
			_new = targets[_index];
			TimerGo = true;
			Timer = TimeForRound;
			// 清除還存在的子彈
			if (bullets.Count > 0) 
			{
				for (int index = 0; index < bullets.Count; index++)
					Destroy (bullets[index].gameObject);
				bullets.Clear ();
			}
		}
		
		// Setting the same agent again: Timer has just been reset to TimeForRound, so this
		// shortens the turn to 2 seconds.
		if (cur_player == _new && _new != null)
			LeaveTime();
		
		// Uses the old index, before it is overwritten below, to reset the outgoing agent's
		// weapon.
		if (curPlayerIndex >= 0 && targets[curPlayerIndex].wm.GetCurrentWeapon() != null)
			targets[curPlayerIndex].wm.GetCurrentWeapon().Reset();
		
		if (curPlayerIndex != -1)
			lastPlayerIndex = curPlayerIndex;
		curPlayerIndex = _index;
		
		if(!playIntroduction && _new != null)
		{
			// Under fog the camera is not pointed at an agent on another team.
			if(Fog && _new.teamId != minePlayer.teamId)
				cameraScrolling.SetTarget(null);
			else
			{
				cameraScrolling.SetTarget(_new.mTrans);
				cameraScrolling.SetLerp(true);
			}
		}



		if (!GameEnd && _new != null)
			_new.gameObject.SendMessage("SetControllable", true, SendMessageOptions.DontRequireReceiver);
		// Control is taken only when the agent changes, so setting the same agent keeps it
		// controllable.
		if (cur_player != null && cur_player != _new)
		{
			cur_player.gameObject.SendMessage("SetControllable", false, SendMessageOptions.DontRequireReceiver);
			cur_player.pc.ResetRecordList();
		}
		cur_player = _new;
		if (cur_player)
			cur_player.pc.ResetRecordList();
		// Also true when both are null.
		if(cur_player == Instance.minePlayer)
			GameUI.Instance.CurrentPlayerChanged();
		if (cur_player != null && cur_player.isMine()) 
			GameUI.Instance.SetPlayerUIVisable(true);
		else
			GameUI.Instance.SetPlayerUIVisable(false);
	}

	public CameraScrolling GetCameraScrolling()
	{
		return cameraScrolling;
	}
	#endregion
	
	#region Awake(), Start()
	void Awake()
	{
		// Awake runs before the scene's Start methods, so they can already use Instance.
		Instance = this;
		
		weatherSystem = GetComponent<WeatherManager>();
		
		// Expects the main camera to sit under a parent that carries CameraScrolling.
		cameraScrolling = Camera.main.transform.parent.GetComponent<CameraScrolling>();
		
		for (int i = 0; i < TeamList.Length; ++i)
		{
			TeamList[i].TeamID = i;
			TeamList[i].agents = new List<Agent>();
		}
	}

	// Use this for initialization
	public virtual void Start ()
	{
		PanelManagerCtrl.GetPanelComponent<GameUI>("InGameMenu_Panel").Init();

		if(GameUI.Instance)
			GameUI.Instance.SetTranslateButtonVisable(false);
		
		// -------------------------------------------------
		// 遊戲聲效
		if (GamePerfabTable.Instance) {
			GameObject soundObj = Instantiate(GamePerfabTable.Instance.MainGameSound, transform.position, transform.rotation) as GameObject;
			sound = soundObj.GetComponent<SoundSet>();
		}
		
		// -------------------------------------
		// 遊戲開始後可破壞地形的相關資料初始化
		DestructableTerrain[] ter = GameObject.FindObjectsOfType(typeof(DestructableTerrain)) as DestructableTerrain[];
		// The bounds start at the first terrain's first vertex and grow over every vertex of every
		// terrain. else-if is enough because min never exceeds max.
		Vector2 maxV = ter[0].TerrainVectors[0].position, minV = ter[0].TerrainVectors[0].position;
		foreach(DestructableTerrain nowTerrain in ter)
		{
			terrains.Add(nowTerrain);
			foreach(Transform p in nowTerrain.TerrainVectors)
			{
				if(p.position.x < minV.x)
					minV.x = p.position.x;
				else if(p.position.x > maxV.x)
					maxV.x = p.position.x;
				
				if(p.position.y < minV.y)
					minV.y = p.position.y;
				else if(p.position.y > maxV.y)
					maxV.y = p.position.y;
			}
		}
		// Example: terrain from x = −50 to 150 gives X1 = −50, Len = 200, XO = 50, and ZO =
		// 200/π/2 ≈ 31.83, the radius whose circumference is Len.
		X1 = minV.x;
		Len = maxV.x - minV.x;
		XO = Len * 0.5f + X1;
		ZO = Len / Mathf.PI * 0.5f;
		LogManager.Log_Info(" " + X1 + " " + Len+ " " + XO + " " + ZO);
		
		
		if(GamePerfabTable.Instance)
		{
			// The wind effect starts at the centre of the terrain box at z = 6, with no power.
			windEffect = ((Transform)Instantiate(GamePerfabTable.Instance.windEffect, new Vector3(Len * 0.5f + minV.x, (maxV.y - minV.y) * 0.5f + minV.y, 6f), Quaternion.identity)).GetComponent<WindParticle>();
			windEffect.windPower = 0f;
		}
		
		// The top is raised by 400 and the bottom lowered by 1; the 5-unit side margins are added
		// only when rotateMap is off.
		maxV.y += 400.0f;
		if(rotateMap)
		{
		}
		else
		{
			maxV.x += 5.0f;
			minV.x -= 5.0f;
		}
		minV.y -= 1.0f;
		
		LogManager.Log_Info(" " + minV.x + " " + maxV.x+ " " + minV.y + " " + maxV.y);
		
		// StartGame splits the map into halves using these bounds, and ViewMap centres on them.
		LevelAttributes.Instance.bounds.xMin = minV.x;
		LevelAttributes.Instance.bounds.yMin = minV.y;
		LevelAttributes.Instance.bounds.xMax = maxV.x;
		LevelAttributes.Instance.bounds.yMax = maxV.y;
		// -------------------------------------	
		
		float time = 0f;
		// Intro動畫
		if(IntroAnimObject != null && IntroAnimObject.animation != null && IntroAnimObject.animation["Intro"] != null)
		{
			if(SoundManager.Instance != null)
			{
				SoundManager.Instance.BattleStart();
			}
			
			// The ready message below waits for the full clip length.
			time = IntroAnimObject.animation["Intro"].length;
			GameCamera.main.transform.parent.position = IntroAnimObject.GetChild(0).position;
			GameCamera.main.transform.parent.rotation = IntroAnimObject.GetChild(0).rotation;
			// Parents the camera rig to the intro's first child so the animation carries it.
			// SendStartMessage unparents it.
			GameCamera.main.transform.parent.parent = IntroAnimObject.GetChild(0);
			IntroAnimObject.animation.Play("Intro");
		}
		// MainTutorial does not send the ready message from here.
		if( !(this is MainTutorial) ) {
			StartCoroutine(SendStartMessage(time));
		}
		
		// True only for the practice game type at player level 1.
		inTutorial = 
			PlayerInfomation.Instance.RoomSetting!= null &&
			PlayerInfomation.Instance.RoomSetting.gameType.Get() == (int)GameType.practice &&
			PlayerInfomation.Instance.Level == 1;
		
		if (inTutorial == true) {
			GameUI.Instance.LockItem (true);
		}
		
		if (PlayerInfomation.Instance.RoomSetting != null && PlayerInfomation.Instance.RoomSetting.gameMode.Get() == GameMode.pve)
		{
			// PvE difficulty comes from the level data of the first map id.
			int mapID = (int)(PlayerInfomation.Instance.RoomSetting.mapIDs[0]);
			PvEDifficulty = DataManager.Instance.LevelData[mapID].PVEDifficulty;
		}
	}
	
	/// <summary>
	/// After the delay, sends ImReady to the server if the comm module is present. It then returns
	/// the camera rig to the root and destroys IntroAnimObject, even if that object had no Intro
	/// clip.
	/// </summary>
	private IEnumerator SendStartMessage(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		if(CS_Main.Instance && CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.ImReady()))
		{
			LogManager.Log_Info("Send I am ready!");
		}
		if(IntroAnimObject != null)
		{
			GameCamera.main.transform.parent.parent = null;
			GameCamera.main.transform.parent.localRotation = Quaternion.identity;
			GameObject.Destroy(IntroAnimObject.gameObject);
		}
	}
	#endregion
	
	#region StartGame
	public void StartGame()
	{
		LogManager.Log_Info("GAME START!!");
		
		GameUI.Instance.shootedRound = 0;
		
		for (int index = 0; index < targets.Count; index++)
		{
			// Agents on the left half of the bounds face right, and the rest face left, so each
			// faces the centre.
			if(targets[index].mTrans.position.x < LevelAttributes.Instance.bounds.xMin+LevelAttributes.Instance.bounds.width*0.5f )
				targets[index].pc.movement.direction = Vector3.right;
			else
				targets[index].pc.movement.direction = Vector3.left;
		}
		GameStart = true;
		
		
		// -------------------------計算隊伍數量
		if (PlayerInfomation.Instance.RoomSetting.gameType.Get() == (int)GameType.Melee) // 戰鬥方式為亂鬥
			teamCount = targets.Count;
		else
			teamCount = 2;
		// -----------------------------------
		
		Agent p = null;
		// p stays null if no agent is the local one.
		for (int index = 0; index < targets.Count; index++)
		{
			Agent q = targets[index];
			if (q.isMine()) 
			{
				p = q;
				break;
			}
		}
		GameUI.Instance.GameStart(p);
	}
	/// <summary>
	/// Splits dtime into two waits. With dtime = 2: music stops, 1 s passes, the win sound plays, 1
	/// s passes. Each live, active winner then gets DidWin and the turn in list order, so the
	/// camera ends on the last winner. The exit waits 5 s only if such a winner exists.
	/// </summary>
	protected IEnumerator WinAnim(float dtime, int winTeamID)
	{
		if ((EndFlag & 1) != 0)
			SoundManager.Instance.StopMusic ();
		
		float halfdtime = dtime * 0.5f;
		yield return new WaitForSeconds(halfdtime);
		
		if ((EndFlag & 1) != 0)
			SoundManager.Instance.UISounds.Play("TTW_WIN", gameObject);
		
		yield return new WaitForSeconds(halfdtime);
		bool haveLivePlayer = false;
		for(int i = 0; i < targets.Count; ++i)
		{
			if(targets[i].health > 0f && targets[i].AgentActive && targets[i].teamId == winTeamID)
			{
				haveLivePlayer = true;
				targets[i].SendMessage("DidWin");
				if(targets[i] is Player)
					targets[i].pc.movement.direction = new Vector3(0.0f, 0.0f, -1.0f);
				else
					targets[i].pc.movement.direction = new Vector3(1.0f, 0.0f, 0.0f);
				SetCurrentPlayer(i);
			}
			targets[i].ShowHealthBar(false);
		}
		
		if(haveLivePlayer)
			yield return new WaitForSeconds(5.0f);
		MenuObject.Instance.ExitGame(false);
	}
	
	/// <summary>
	/// Ends for team 0 with no flags, so WinAnim runs.
	/// </summary>
	public bool tryWin()
	{
		EndGame(0, 0, 0);
		return true;
	}
	
	public void EndGame( int winTeamID, int _flag, int rewardItemID )
	{
		// The result lists are cleared before anything else, so the bit-4 exit leaves them empty.
		EndFlag = _flag;
		GameEnd = true;
		PlayerInfomation.Instance.MatchEndWinners.Clear();
		PlayerInfomation.Instance.MatchEndLosers.Clear();
		PlayerInfomation.Instance.MatchEndMe = null;
		PlayerInfomation.Instance.MatchEndRewardID = rewardItemID;
		GameUI.Instance.GameEnd();
		if ((EndFlag & 4) != 0) {
			MenuObject.Instance.ExitGame(true);
			return;
		} else if ((EndFlag & 8) != 0) {
			// Bit 8: the local player is the only loser, and every other Player counts as a
			// winner.
			for (int i = 0; i < targets.Count; ++i) {
				if (targets[i] is Player) {
					Player player = targets[i] as Player;
					if (player.isMine()) {
						PlayerInfomation.Instance.MatchEndMe = player;
						PlayerInfomation.Instance.MatchEndLosers.Add (player);
					} else {
						PlayerInfomation.Instance.MatchEndWinners.Add (player);
					}
				}
			}
		} else {
			// Otherwise players split by winTeamID; agents that are not Player are left out.
			for (int i = 0; i < targets.Count; ++i) {
				if (targets[i] is Player) {
					Player player = targets[i] as Player;
					if (player.teamId == winTeamID) {
						PlayerInfomation.Instance.MatchEndWinners.Add (player);
					} else {
						PlayerInfomation.Instance.MatchEndLosers.Add (player);
					}
					if (player.isMine()) {
						PlayerInfomation.Instance.MatchEndMe = player;
					}
				}
			}
		}
		
		// Only logs when there is no local player or no players at all; the game ends either way.
		if (PlayerInfomation.Instance.MatchEndMe != null && (PlayerInfomation.Instance.MatchEndWinners.Count > 0 || PlayerInfomation.Instance.MatchEndLosers.Count > 0)) {
		} else {
			LogManager.Log_Error ("Wrong data.");
		}
		
		// 遊戲結束，清除還存在的子彈
		if (bullets.Count > 0)
		{
			// Remaining bullets explode at their current positions.
			for (int i = 0; i < bullets.Count; ++i)
				bullets[i].Explode(bullets[i].mTrans.position);
		}
		if ((EndFlag & 8) != 0) {
			MenuObject.Instance.ExitGame(true);
		} else {
			StartCoroutine(WinAnim(2.0f, winTeamID));
		}
	}
	#endregion
	
	public void PauseGame() { GamePaused = true; }
	public void ResumeGame() { GamePaused = false; }
	
	public void OnEscapePopUpCloseEvent( PopupEndResult result )
	{
		// Unity's overloaded equality makes this true once the component has been destroyed.
		if( this == null ) return;
		if (result == PopupEndResult.OK) {
			Instance.ResumeGame();
			if( CS_Main.Instance )
			{
				if( this is MainTutorial )
				{ // 抽離教學模式的處理
					// Flag 2 sets none of bits 1, 4 or 8. Tutorial progress is saved as 0 before
					// exiting.
					EndFlag = 2;
					GameEnd = true;
					PanelTutorial.Instance.SetTutorialCompleteFlag( 0 ); // 儲存教學進度
					MenuObject.Instance.ExitGame( true );
				}
				else if ( Instance.GameEnd==false )
				{// 離開遊戲時，送出leave room
					// Sends a leave request only while the game is still running.
					if( PlayerInfomation.Instance.InTournament )
						CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.LeaveTournament() );
					else
						CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.LeaveRoom() );
				}
			}
		}
		else {
			// Any result other than OK just resumes.
			ResumeGame();
		}
	}
	
	public void PlayAimSound()
	{
	}
	
	public void StopAimSound()
	{
	}
	
	/// <summary>
	/// Depth is minus the camera's z, which puts the point on the z = 0 plane for a camera facing
	/// +z.
	/// </summary>
	public Vector3 GetMouse3DPosition()
	{
		Vector3 screenPosition = InputController.Instance.getCursorPosition();
		Vector3 worldPosition = Vector3.zero;
		
		if(rotateMap)
		{
			// hack for rotate camera
			Transform camTran = GameCamera.main.transform;
			// With rotateMap, the camera briefly takes its parent's pose for the conversion and is
			// restored in the same call.
			Vector3 oriPos = camTran.position;
			Quaternion oriRot = camTran.rotation;
			camTran.position = camTran.parent.position;
			camTran.rotation = camTran.parent.rotation;
			worldPosition = GameCamera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, -GameCamera.main.transform.position.z));
			camTran.position = oriPos;
			camTran.rotation = oriRot;
		}
		else
		{
			worldPosition = GameCamera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, -GameCamera.main.transform.position.z));
		}
		
		return worldPosition;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// Keeps the countdown sound playing exactly while the timer runs.
		if (sound && countSound)
		{
			if(countSound.isPlaying && !TimerGo)
				countSound.Pause();
			else if(!countSound.isPlaying && TimerGo)
				countSound.Play();
		}
		
		if(GameStart && !GameEnd)
		{
		if (!GamePaused)
		{
			Vector3 screenPosition = InputController.Instance.getCursorPosition();
			if(screenPosition != lastMousePosition && InputController.Instance.isButtonPressing( InputController.ControllerButtons.FreeAim ) )
			{
				lastMousePosition = screenPosition;
				mousePosition = GetMouse3DPosition();
			}
				
			if (Input.GetKeyUp (KeyCode.Escape))
			{
				// The cast requires minePlayer to be a Player or null.
				Player myPlayer = (Player)Instance.minePlayer;
				if (myPlayer == null || !myPlayer.teleportControl)
					GameUI.Instance.ShowMenu();
			}
				
		}
		
			// In early tutorial stages the timer is frozen until the player shoots.
			if ( inTutorial && cur_player != null )
				if ( TutoralState < 3 && cur_player is Player && !cur_player.shooted )
					return;
        // Story mode has no turn timer.
        if (PlayerInfomation.Instance.RoomSetting.gameMode.Get() != GameMode.storyMode)
        {
		if (Timer > 0.0f && TimerGo) {
			Timer -= Time.deltaTime;
		} else if (Timer <= 0.0f && cur_player) {
				cur_player.gameObject.SendMessage("SetControllable", false, SendMessageOptions.DontRequireReceiver);
				if(cur_player.isMine())
					GameUI.Instance.SetPlayerUIVisable(false);
				cur_player = null;
			}
		}
		}		
	}
	
	/// <summary>
	/// Set by SetRound and consumed by the next NextPlayer call.
	/// </summary>
	private	bool lastDelay = false;
	/// <summary>
	/// Runs only during play. It refills Timer, then restores the outgoing agent's shot, item and
	/// action points. For a Player it counts TranslateRound and shows the translate button only for
	/// the local player from its third count, outside story mode and past tutorial stage 1.
	/// </summary>
	public void NextPlayer()
	{
		if(GameStart && !GameEnd)
		{
		Timer = TimeForRound;		
		if (countSound)
			Destroy(countSound.gameObject);
		
		if (cur_player)	{
			cur_player.shooted = false;
			cur_player.itemUsed = false;
			cur_player.ActionPoint = cur_player.MaxActionPoint;
			if(cur_player is Player)
			{
				Player player = cur_player as Player;
				player.TranslateRound++;
				player.teleportControl = false;
				if(player == Instance.minePlayer
					&& player.TranslateRound >= 3 
					&& PlayerInfomation.Instance.RoomSetting.gameMode.Get() != GameMode.storyMode
					)
				{
					if(inTutorial == false || TutoralState >= 2)
						GameUI.Instance.SetTranslateButtonVisable(true);
				}
				else
					GameUI.Instance.SetTranslateButtonVisable(false);
			}
		}		
		
		if(lastDelay)
		{
			LogManager.Log_Debug("last index = " + lastPlayerIndex + " cur index = " + curPlayerIndex);
			lastDelay = false;
			
			// Indexes are turned into agents first so they can be found again after the sort.
			Agent lastAgent = lastPlayerIndex==-1?null:targets[lastPlayerIndex];
			Agent curAgent = curPlayerIndex==-1?null:targets[curPlayerIndex];
				
				List<Agent> AgentList = targets;
				// AgentList is the same list as targets, so this sorts in place. If either agent
				// has health ≤ 0, higher health comes first, which pushes dead agents to the end.
				// Otherwise lower delay comes first: delay 3 before delay 5.
				AgentList.Sort( 
					delegate( Agent a, Agent b )
				{
					if(a.health <= 0 || b.health <= 0)
						return b.health.CompareTo(a.health);
					else
						return a.delay.CompareTo(b.delay); 
				});

				for(int j = 0; j < targets.Count; ++j)
				{
					if(targets[j] == lastAgent) lastPlayerIndex = j;
					if(targets[j] == curAgent) curPlayerIndex = j;
				}
				
				GameUI.Instance.ResetAgentIcon();
				
			LogManager.Log_Debug("last index = " + lastPlayerIndex + " cur index = " + curPlayerIndex);
		}
		else
		{
			// With no round change since the last call, icons are only reactivated and delays
			// shown.
			GameUI.Instance.SetIconActivate();
			GameUI.Instance.ShowDelay(true);
		}
		
		if( cur_player != null && cur_player.isMine () )
			StartCoroutine(GameUI.Instance.ShowMyRound());
		}
	}
	
	/// <summary>
	/// After dtime, points the camera at the current agent, except under fog when it is on another
	/// team.
	/// </summary>
	private IEnumerator ResetCamera(float dtime)
	{
		yield return new WaitForSeconds(dtime);
		if (cur_player) 
		{
			if(Fog == false || cur_player.teamId == minePlayer.teamId)
			{
				cameraScrolling.SetTarget (cur_player.mTrans);
				cameraScrolling.SetLerp(true);
			}
		}
	}
	public void ResetCameraAfter(float dtime)
	{
		StartCoroutine(ResetCamera(dtime));
	}
	
	#region Intro
	/// <summary>
	/// Every 1.5 s, moves the camera to the next live, active agent going backwards through
	/// targets. It stops at the front of the list or once the game starts.
	/// </summary>
	private IEnumerator Intro_NextPlayer()
	{
		yield return new WaitForSeconds(1.5f);
		--Intro_curPlayerIndex;
		while(Intro_curPlayerIndex >= 0 && (targets[Intro_curPlayerIndex].health <= 0 || !targets[Intro_curPlayerIndex].AgentActive))
		{
			LogManager.Log_Debug("Not Intro_curPlayerIndex: " + Intro_curPlayerIndex);
			--Intro_curPlayerIndex;
		}
		
		if(Intro_curPlayerIndex >= 0 && !GameStart)
		{
			cameraScrolling.SetTarget(targets[Intro_curPlayerIndex].mTrans);
			cameraScrolling.SetLerp(true);
			StartCoroutine(Intro_NextPlayer());
		}
	}
	
	private int Intro_curPlayerIndex;
	/// <summary>
	/// Like Intro_NextPlayer, but it also skips Player agents and, under fog, other teams. It
	/// lowers the index after showing an agent, so the next step starts below it. When no agents
	/// are left, it clears playIntroduction.
	/// </summary>
	private IEnumerator Intro_NextEnemy(float delay)
	{
		yield return new WaitForSeconds(delay);
		LogManager.Log_Debug("Intro_NextEnemy");
		while(Intro_curPlayerIndex >= 0 &&
			(targets[Intro_curPlayerIndex].health <= 0 ||
			!targets[Intro_curPlayerIndex].AgentActive ||
			targets[Intro_curPlayerIndex] is Player ||
				(Fog == true &&
				targets[Intro_curPlayerIndex].teamId != minePlayer.teamId)
			)
		)
		{
			LogManager.Log_Debug("Not Intro_curPlayerIndex: "+Intro_curPlayerIndex);
			--Intro_curPlayerIndex;
		}		
		
		if(Intro_curPlayerIndex >= 0)
		{
			LogManager.Log_Debug("Intro_curPlayerIndex: "+Intro_curPlayerIndex);
			cameraScrolling.SetTarget(targets[Intro_curPlayerIndex].mTrans);
			cameraScrolling.SetLerp(true);
			StartCoroutine(Intro_NextEnemy(1.5f));
			--Intro_curPlayerIndex;
		}
		else
		{
			playIntroduction = false;
		}
	}
	
	/// <summary>
	/// Before the game starts, tours all live agents. After it starts and only without fog, tours
	/// the non-Player agents instead, with playIntroduction set so turns don't move the camera.
	/// </summary>
	public void StartIntroduction()
	{
		if(GameStart == false)
		{
			if(SoundManager.Instance != null)
			{
				SoundManager.Instance.BattleStart();
			}
			
			Intro_curPlayerIndex = targets.Count-1;
			while(Intro_curPlayerIndex >= 0 && (targets[Intro_curPlayerIndex].health <= 0 || !targets[Intro_curPlayerIndex].AgentActive))
			{
				--Intro_curPlayerIndex;
			}
			
			if(Intro_curPlayerIndex >= 0)
			{
				cameraScrolling.SetTarget(targets[Intro_curPlayerIndex].mTrans);
				cameraScrolling.SetLerp(true);
				StartCoroutine(Intro_NextPlayer());
			}
		}
		else if(Instance.Fog == false)
		{
			playIntroduction = true;
			LogManager.Log_Debug("StartIntroduction: " + targets.Count);
			Intro_curPlayerIndex = targets.Count-1;
			StartCoroutine(Intro_NextEnemy(0.0f));
		}
	}
	#endregion
	
	#region ViewMap
	private IEnumerator ViewMap( float timer )
	{
		// Reuses a root object named CameraPosition, or creates one 195 below the bounds centre at
		// z = −2.55 × the default camera distance.
		GameObject go = GameObject.Find( "/CameraPosition" );
		if( go == null )
		{
			go = new GameObject( "CameraPosition" );
			go.transform.position = new Vector3( LevelAttributes.Instance.bounds.center.x, LevelAttributes.Instance.bounds.center.y - 195, -Instance.GetCameraScrolling().GetDefaultDistance()*2.55f );
		}
		Transform oTarget = Instance.GetCameraScrolling().target;
		Instance.GetCameraScrolling().SetTarget( go.transform );
		// A negative timer leaves the camera on the whole-map view.
		if( timer < 0 )
			yield break;
		
		yield return new WaitForSeconds( timer );
		
		// Restores the old target only if nothing else retargeted the camera during the wait.
		if( Instance.GetCameraScrolling().target == go.transform )
			Instance.GetCameraScrolling().target = oTarget;
	}
	
	public void SetCameraViewAll( float vtime )
	{
		StartCoroutine( ViewMap( vtime ) );
	}
	#endregion
	
	#region Ground objects
	public void SpawnGroundObject( int id, int typeID, Vector2 position , float Range, Vector2 vel )
	{
		// Assigning a Vector2 to a Vector3 gives z = 0; type 0 is pushed to z = −0.7.
		Vector3 pos = position;
		if(typeID==0) {
			pos.z = -0.7f;
		}
		GameObject go = GameObject.Instantiate(GamePerfabTable.Instance.GroundObjectPrefabs[typeID], GetNewVec(pos.x, pos.y, pos.z), Quaternion.identity) as GameObject;
		GroundObject g = go.GetComponent<GroundObject>();
		g.id = id;
		g.goType = typeID;
		if(go.rigidbody)
		{
			go.rigidbody.velocity = vel;
		}
		// Range becomes the pickup collider radius.
		g.GetComponent<SphereCollider >().radius = Range;
		groundObj.Add(g);
		if (typeID == 4) {
			// Type 4 uses the unmapped position and is hidden while the local player is alive.
			go.transform.position = pos;
			if (minePlayer != null && minePlayer.health > 0)
				go.SetActiveRecursively(false);
		}
		// Type 5 shows the whole map for 3 seconds.
		if (typeID == 5) {
			SetCameraViewAll(3.0f);
		}
	}
	
	public void DestroyGroundObject( int id, Vector2 position, byte dstyle )
	{
		// Removes every entry with this id. --i revisits the slot that RemoveAt shifted down, and
		// null entries are skipped.
		for(int i=0; i<groundObj.Count; ++i)
		{
			if(groundObj[i] != null && groundObj[i].id == id)
			{
				groundObj[i].mTrans.position = position;
				groundObj[i].DestroyEvent( dstyle );
				Destroy(groundObj[i].gameObject);
				groundObj.RemoveAt(i);
				--i;
			}
		}
	}
	#endregion

	#region Round
	public void SetRound(int _round)
	{
		// Repeated calls with the same round do nothing, so the turn order is re-sorted at most
		// once per new round.
		if (CurRound == _round)
			return;

		
		CurRound = _round;
		lastDelay = true;
		StartCoroutine(GameUI.Instance.ShowCurrentRound(_round));
	}
	#endregion
}
