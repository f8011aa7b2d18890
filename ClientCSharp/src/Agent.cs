/*
 * Unity component for one battle unit. It keeps health, action points, delay and team, adds a
 * WeaponManager, creates a head health bar, and creates a separate "buffer" object that follows
 * the model and holds status-effect visuals. Awake must run first: it registers the agent in
 * MainGame.targets and creates the references that every other method uses. HPChange routes each
 * health delta into revive or death, clamping, Did* messages and floating numbers. AddBuffer and
 * RemoveBuffer apply and undo effects by BF_TYPE, finding named children of buffers to avoid
 * duplicates. LateUpdate places the health bar and wraps the agent horizontally when the map
 * rotates.
 */
using UnityEngine;
using System.Collections;

public class Agent : MonoBehaviour {
	public enum AGENT_TYPE { AGENT_INVALID = 0 }
	
	[HideInInspector]
	public int id;
	[HideInInspector]
	public int teamId;
	[HideInInspector]
	public int agentType;
	[HideInInspector]
	public int avatarType;
	
	/// <summary>
	/// Static palette of eight colours; the first two are built from 0–255 channel values divided
	/// by 255.
	/// </summary>
	public static Color[] TeamColor = new Color[] { new Color(0 , 191/255.0f , 250/255.0f) , new Color(211/255.0f , 52/255.0f , 20/255.0f) ,
													Color.green , Color.yellow , Color.cyan , Color.grey , Color.white , Color.black};
	
	/// <summary>
	/// Awake copies MaxHealth and MaxActionPoint into health and ActionPoint. HPChange caps health
	/// at MaxHealth, and LateUpdate divides by MaxHealth for the bar fill.
	/// </summary>
	public float MaxHealth				= 100;
	public float MaxActionPoint			= 100;
	
	[HideInInspector]
	public float health					= 100;			// health, 
	[HideInInspector]
	public float ActionPoint			= 100;
	public string AgentName				= string.Empty;	// the agent name
	public float jumpCostAP				= 20;			// how much ap will be used when jumping
	/// <summary>
	/// BF_TYPE_MOVING and BF_TYPE_FREEZE overwrite this with 10 * Param. RemoveBuffer sets it to
	/// 10, not back to the inspector value.
	/// </summary>
	public float moveCostAP_PS			= 30;			// how much ap will be used when moving per second
	[HideInInspector]
	public Transform mTrans;									// local reference
	[HideInInspector]
	public GUI_HealthBar mHealthBar;							// local reference
	[HideInInspector]
	public WeaponManager wm;
	[HideInInspector]
	public Transform weaponPort;
	[HideInInspector]
	public Transform weaponPort2;
	[HideInInspector]
	public Transform headPort;
	/// <summary>
	/// Grows in Revive and in the BF_TYPE_LOCK and BF_TYPE_ADDELAY buffs. No code here lowers it.
	/// </summary>
	public float 		delay;
	[HideInInspector]
	public bool 		AgentActive 		= true;
	public int 			level;
	protected bool		cEnable				= false;
	
	/// <summary>
	/// Multiplies only the x part of the facing direction in GetGunpoint.
	/// </summary>
	public float gunPointX = 0.3f;
	
	[HideInInspector]
	public vectorPlayerSimpleEquipment equiplist;

	
	public string WeaponPortRight		= 	"model/Root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 Prop1";
	public string HeadPortAddress		= 	"model/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 Head";
	
	/// <summary>
	/// LateUpdate scales this by localScale.y and subtracts it when placing the health bar.
	/// </summary>
	public Vector3 modelOffset = Vector3.zero;
	[HideInInspector]
	public Transform buffers;
	
	[HideInInspector]
	public bool shooted;
	[HideInInspector]
	public bool itemUsed;
	protected CharacterController controller;
	[HideInInspector]
	public PlatformerController pc;
	public float ShootAnimTime;
    protected bool isZombie;
    [HideInInspector]
    public bool MoveSlow = false;
	[HideInInspector]
	public Transform model;
	[HideInInspector]
	public int AchExpFlag = 0;
	/// <summary>
	/// Set by UpdateMyInfo on PT_DISCONNECTED. Start reads it to add " (BOT)" to the name.
	/// </summary>
	protected bool Disconnect = false;	
	/// <summary>
	/// Per-agent lock: 1 while a floating-number coroutine holds its 0.4 s slot.
	/// </summary>
	private int Delayflag = 0;

	/// <summary>
	/// Values count up from 0 in declaration order, so inserting a member shifts every later
	/// number. BF_TYPE_NULL is an alias of BF_TYPE_EMPTY (0), not a new value.
	/// </summary>
	public enum BF_TYPE
	{
		//0
		BF_TYPE_EMPTY,
		BF_TYPE_FIREDOT,
		BF_TYPE_DOUBLE,
		BF_TYPE_DAMAGE,
		BF_TYPE_PROTECT,
		
		BF_TYPE_CROSS,
		BF_TYPE_LOCK_SHOOT,
		BF_TYPE_LOCK,
		BF_TYPE_FREEZE,
		BF_TYPE_ICE,
		
		BF_TYPE_DEFEND,
		BF_TYPE_POISON_SHOOT,
		BF_TYPE_POISON,
		BF_TYPE_HEALTH_SHOOT,
		BF_TYPE_ZOMBIE_SHOOT,
		
		BF_TYPE_ZOMBIE,
		BF_TYPE_REVIVE_SHOOT,
		BF_TYPE_FIRE_SHOOT,
		BF_TYPE_ICE_SHOOT,
		BF_TYPE_MOVING,
		
		//20
		BF_TYPE_CLANPOWER,
		BF_TYPE_EVIL_DAMAGE,
		BF_TYPE_BURNING,
		BF_TYPE_ADDELAY,
		BF_TYPE_BLOOD,
		
		BF_TYPE_BLIND,
		BF_TYPE_HITBACK,
		BF_TYPE_JESTER,
		BF_TYPE_BLINDSNOW_SHOT,
		BF_TYPE_BLINDSNOW,
		
		//30
		BF_TYPE_SCARECROW,
		BF_TYPE_SILENCE_SHOOT,
		BF_TYPE_SILENCE,
		BF_TYPE_WEAK,
		BF_TYPE_NULL = BF_TYPE_EMPTY,
	}

	/// <summary>
	/// HPChange also tests type == 0, which is HC_TYPE_DAMAGE_ALL, so all-damage, physical and
	/// magic changes show the same plain number.
	/// </summary>
	public enum HEALTH_CHANGE_TYPE
	{
		//0
		HC_TYPE_DAMAGE_ALL,
		HC_TYPE_DAMAGE_PHYSICS,
		HC_TYPE_DAMAGE_MAGIC,
		HC_TYPE_HEALTH,
		
		HC_TYPE_CRIT_PHYSICS,
		HC_TYPE_CRIT_MAGIC,
		HC_TYPE_DODGE,
	}
	
	/// <summary>
	/// Reference comparison with the local player's agent.
	/// </summary>
	public bool isMine()
	{
		return this == MainGame.Instance.minePlayer;
	}
	
	// initilize control,
	// must do in awake not in start
	protected virtual void Awake () {
		// Everything below runs in Awake so that other components' Start calls see a registered
		// agent with its WeaponManager, health bar and buffers object ready.
		mTrans				= transform;
		
		// The list keeps registration order. SetCameraTargetTimer reads its last element.
		MainGame.Instance.targets.Add(this);
		
		ActionPoint			= MaxActionPoint;
		health				= MaxHealth;
		controller			= GetComponent<CharacterController>();
		
		wm					= gameObject.AddComponent<WeaponManager>();
		wm.owner			= this;
		pc					= GetComponent<PlatformerController>();
		mHealthBar			= ((GameObject)Instantiate(GameUI.Instance.HeadhealthBar)).GetComponent<GUI_HealthBar>();

		// The buffer object is named after the agent and starts at the agent's position.
		GameObject go		= new GameObject(name + " buffer");
		buffers				= go.transform;
		buffers.position 	= mTrans.position;
		
		AchExpFlag = 0;
	}
	

	public void ShowHealthBar(bool _show)
	{
		mHealthBar.Show(_show);
	}
	public void SetTeam(int _teamID)
	{
		// teamId is always stored. The health bar gets a team colour only when a room setting
		// exists and the game type is neither TEAMBATTLE nor LEADERBATTLE.
		teamId				= _teamID;
		if(PlayerInfomation.Instance.RoomSetting != null && 
			PlayerInfomation.Instance.RoomSetting.gameType.Get() != (int)SRoomSetting.GameType.TEAMBATTLE  && 
			PlayerInfomation.Instance.RoomSetting.gameType.Get() != (int)SRoomSetting.GameType.LEADERBATTLE )
			mHealthBar.SetTeam(teamId);
	}
	
    // start is called at the first time before update is called before rendering the first frame
	protected virtual void Start () {

		// Facing starts along -Z. GetGunpoint keeps this z part as an offset.
		pc.movement.direction = new Vector3(0, 0, -1);

		// Player info is looked up by AgentName, so the name must be set before Start runs.
		SRoomPlayerInfo pInfo = PlayerInfomation.Instance.GetRoomPlayerInfo( AgentName );
		mHealthBar.Setup( pInfo );
		mHealthBar.SetPlayerName( AgentName + (Disconnect?" (BOT)":string.Empty));

	}
		
	public virtual void Revive(int ReviveHealth)
	{
		// health is not clamped here. When called from HPChange, the clamp after the call caps it
		// at MaxHealth.
		health = ReviveHealth;
		// Undoes OnDeath, which turns the collider into a trigger.
		if(collider)
			collider.isTrigger = false;
		ShowHealthBar(true);
		
		Instantiate(GamePerfabTable.Instance.ItemEffect[11], buffers.position, Quaternion.identity);

		// Only for the agent whose turn it is: restart the turn timer and clear the current
		// weapon's Ready flag.
		if( MainGame.Instance.cur_player == this)
		{
			MainGame.Instance.TimerGo	= true;
			
			WeaponBase w		= wm.GetCurrentWeapon();
			if(w)
				w.Ready		= false;
		}
		// Each revive adds the Param of item 700012 to delay.
		delay += ItemManager.Instance.Items[700012].Param;
	}
	public virtual void HPChange(int HPDelta, int cast_id, HEALTH_CHANGE_TYPE type)
	{
		// A positive delta on a dead agent revives it with that amount: health 0, HPDelta +50
		// gives Revive(50), so health is 50. Any other delta is added to health as it is.
		if(health <= 0 && HPDelta > 0)
			Revive(HPDelta);
		else
			health += HPDelta;
		
		// A hit of more than 10 dealt by the local player to an agent on another team resets
		// GameUI.shootedRound.
		if( cast_id == MainGame.Instance.minePlayer.id &&
			HPDelta < -10 &&
			this.teamId != MainGame.Instance.minePlayer.teamId)
			GameUI.Instance.shootedRound	= 0;

		// Tutorial step 0, agentType 2, hit of more than 10: state becomes 1 if any of the first
		// five card slots holds an item, otherwise 2. The new state is sent either way.
		if(MainGame.Instance.inTutorial 
		&& MainGame.Instance.TutoralState == 0
		&& this.agentType == 2){ 
			if(HPDelta < -10)
			{
				bool haveItem 	= false;
				for(int i = 0; i < 5; i++)
				{
					if(GameUI.Instance.m_CardItems[i].HasItem){
						haveItem		= true;
					}
				}
				if(haveItem)
				{
					MainGame.Instance.TutoralState = 1;
					CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTutorialState((byte)MainGame.Instance.TutoralState));
				}
				else
				{
					MainGame.Instance.TutoralState = 2;
					CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTutorialState((byte)MainGame.Instance.TutoralState));
				}
			}
		}

		// Clamps to the range 0..MaxHealth. With health 30 and delta -40 the result -10 becomes 0,
		// and OnDeath runs below.
		if(health > MaxHealth) health = MaxHealth;
		
		if (health < 0) health = 0;
		
		if(HPDelta > 0)
		{
			Instantiate( GamePerfabTable.Instance.ItemEffect[1] , buffers.position, mTrans.rotation);
			// DidRecover and DidHurt use DontRequireReceiver, so nothing fails when no component
			// handles them.
			SendMessage("DidRecover", 0, SendMessageOptions.DontRequireReceiver);
		}
		
		// Death takes priority. Otherwise a surviving agent hit by anything except healing or
		// dodge gets DidHurt, with argument 1 for Player and 0 for other agents, and a dodge gets
		// DidDodge.
		if (health <= 0) 
		{
			OnDeath();
		}
		else 
		if(health > 0 &&
			type != HEALTH_CHANGE_TYPE.HC_TYPE_HEALTH &&
			type != HEALTH_CHANGE_TYPE.HC_TYPE_DODGE)
		{
			if(this is Player)
				SendMessage("DidHurt", 1, SendMessageOptions.DontRequireReceiver);
			else
				SendMessage("DidHurt", 0, SendMessageOptions.DontRequireReceiver);
		}
		else if(type == HEALTH_CHANGE_TYPE.HC_TYPE_DODGE)
			SendMessage("DidDodge", SendMessageOptions.DontRequireReceiver);

		// Steel-light effect: particle sizes scale by GetHeight()/1.8, so height 2.7 gives 1.5
		// times. The model is then faded to transparent under the "hide" key.
		if( HPDelta <= 0 && MainGame.Instance.EffectAfterExplode_Type == Bullet.BT_TYPE.BT_TYPE_STEEL_LIGHT 
			&& type != HEALTH_CHANGE_TYPE.HC_TYPE_DODGE)
		{
			Transform go		= Instantiate( GamePerfabTable.Instance.ItemEffect[18],
			                                  buffers.position + new Vector3(0 , GetHeight() * 0.5f , -1) , mTrans.rotation) as Transform;
			go.Find("Skull").particleEmitter.minSize *= GetHeight()/1.8f;
			go.Find("Skull").particleEmitter.maxSize *= GetHeight()/1.8f;
			go.Find("Ray").particleEmitter.minSize  *= GetHeight()/1.8f;
			go.Find("Ray").particleEmitter.maxSize *= GetHeight()/1.8f;
			HelperFunctions.SetColor(model,new Color(1,1,1,0),"hide",0,1);
		}
		
		
		// Floating-text type codes: 0 for damage, 1 for heal, 2 for dodge. Crits use type 0 with
		// the big size.
		if( type == HEALTH_CHANGE_TYPE.HC_TYPE_DAMAGE_PHYSICS ||
			type == HEALTH_CHANGE_TYPE.HC_TYPE_DAMAGE_MAGIC ||
			type == 0)
		{
			StartCoroutine(showFloatText(string.Empty, HPDelta, 0,false)); 
		}
		else 
		if( type == HEALTH_CHANGE_TYPE.HC_TYPE_HEALTH)
		{
			StartCoroutine(showFloatText(string.Empty,HPDelta, 1 ,false)); 
		}
		else
		if( type == HEALTH_CHANGE_TYPE.HC_TYPE_CRIT_PHYSICS || 
			type == HEALTH_CHANGE_TYPE.HC_TYPE_CRIT_MAGIC ) 
		{
			StartCoroutine(showFloatText(string.Empty, HPDelta , 0,true)); 
		}
		else if( type == HEALTH_CHANGE_TYPE.HC_TYPE_DODGE )
		{
			StartCoroutine(showFloatText("Dodged!", 0 , 2,false)); 
		}
	}
	
	
	/// <summary>
	/// Calls that arrive while Delayflag is 1 wait frame by frame. Popups from one agent therefore
	/// appear at least 0.4 s apart and never overlap.
	/// </summary>
	IEnumerator showFloatText(string text,int num, int type,bool big)
	{
		while(Delayflag == 1)
		{
			yield return null;
		}
		Delayflag = 1;
		// Spawned at the top of the agent, one unit back along -Z. The same values are mirrored to
		// GameUI.ShowFlotNum.
		GameObject floatNum	= ((GameObject)Instantiate(Resources.Load("UI/FloatNumNGUI"),
		                                               buffers.position + Vector3.up * GetHeight( ) - Vector3.forward , Quaternion.identity));
		FloatNum fn			= floatNum.GetComponent<FloatNum>();
		fn.Text	= text;
		fn.num	= num;
		fn.Type	= type;
		// Crit numbers use size 76. AddBuffer popups use 56.
		if(big)
			fn.SetSize(76);
		
		GameUI.Instance.ShowFlotNum(id, text, num, type, big);
		yield return new WaitForSeconds(0.4f);
		Delayflag = 0;
	}
	
	public bool IsControllable()
	{
		return cEnable;
	}
	
	public void SetControllable(bool enable)
	{
		cEnable		= enable;
	}
	
	
	/// <summary>
	/// Unlike the other messages, DidDeath uses the default SendMessage option, which requires a
	/// receiver on this GameObject.
	/// </summary>
	public virtual void OnDeath()
	{
		health = 0;
		SendMessage("DidDeath");
		if(collider)
			collider.isTrigger = true;
		ShowHealthBar(false);

		// Removes the agent's marker from GameUI.
		GameUI.Instance.RemoveAgentMarker(id);
	}
	
	public float GetWidth()
	{
		// CharacterController radius 0.5 at x scale 1.2 gives width 1.2.
		return controller.radius * 2 * mTrans.localScale.x;
	}
	public float GetHeight()
	{
		// Other code divides this by 1.8 to scale effects, so height 1.8 means scale 1.
		return controller.height * mTrans.localScale.y;
	}
	
	
	
	protected virtual void LateUpdate()
	{
		// The health bar is updated before the AgentActive check, so it still follows an inactive
		// agent.
		mHealthBar.SetHP(health / MaxHealth);
		Vector3 pos = model != null ? model.position : mTrans.position;
	
		// Takes a point one unit above the head, projects it to the screen, then maps it into the
		// UI camera's world with z fixed 60 in front of that camera.
		Vector3 ppos = GameCamera.main.WorldToScreenPoint(pos + Vector3.up * (GetHeight()+1) - modelOffset * mTrans.localScale.y);
		if(GameCamera.mainUI != null)
		{
			ppos = GameCamera.mainUI.ScreenToWorldPoint(ppos);
			ppos.z = GameCamera.mainUI.transform.position.z + 60;
		}
		
		mHealthBar.SetPosition( ppos	);
		buffers.position = pos;
		
		if(!AgentActive) return;
		
		

		GameUI.Instance.UpdateAgentPosition(this);
		
		// Horizontal wrap: with bounds xMin -20 and xMax 20, x 20.5 becomes -19.5. A 2-unit
		// downward ray from 1 unit above snaps the agent 0.04 above Terrain. If the ray hits
		// nothing, the shifted height stays as it is.
		if(MainGame.Instance.rotateMap == true)
		{
			if(mTrans.position.x > LevelAttributes.Instance.bounds.xMax)
			{
				mTrans.position += new Vector3(LevelAttributes.Instance.bounds.xMin - LevelAttributes.Instance.bounds.xMax , 0 , 0);
				RaycastHit hit;
				if (Physics.Raycast(mTrans.position + Vector3.up , Vector3.down,out hit,2,
				                   1 << LayerMask.NameToLayer("Terrain")) ) 
				{
					mTrans.position = hit.point + Vector3.up * 0.04f;
				}
				// Turns off camera lerp so the camera jumps with the agent instead of sliding
				// across the map.
				MainGame.Instance.GetCameraScrolling().SetLerp(false);
			}
			if(mTrans.position.x < LevelAttributes.Instance.bounds.xMin)
			{
				mTrans.position += new Vector3(LevelAttributes.Instance.bounds.xMax - LevelAttributes.Instance.bounds.xMin , 0 , 0);
				RaycastHit hit;
				if (Physics.Raycast(mTrans.position + Vector3.up , Vector3.down,out hit,2,
				                   1 << LayerMask.NameToLayer("Terrain")) ) 
				{
					mTrans.position = hit.point + Vector3.up * 0.04f;
				}
				MainGame.Instance.GetCameraScrolling().SetLerp(false);
			}
		}
	}
	
	public virtual void AddBuffer(BF_TYPE BufferType , float Param )
	{
		// A popup is created on every call. It just shows no text when Text stays empty. The
		// default type is 2, and harmful effects switch it to 3.
		GameObject floatNum	= ((GameObject)Instantiate(Resources.Load("UI/FloatNumNGUI"),
		                                               buffers.position + Vector3.up * (GetHeight() + 0.8f) - Vector3.forward , Quaternion.identity));
		FloatNum fn			= floatNum.GetComponent<FloatNum>();
		fn.Type = 2;
		
		// Buffers is moved to the model first so that new effect children start in the right
		// place.
		buffers.position = model != null ? model.position : mTrans.position;
		fn.Text = string.Empty;
		fn.SetSize(56);
		switch(BufferType)
		{
		case BF_TYPE.BF_TYPE_DOUBLE:
			fn.Text = "Double shot!";
			// The effect is created only when no child with that name exists, so applying the buff
			// again adds no second visual.
			if(buffers.Find("double_effect") == null)
			{
				Transform go = Instantiate( GamePerfabTable.Instance.ItemEffect[4] , buffers.position , mTrans.rotation) as Transform;
				go.name = "double_effect";
				go.parent = buffers;

			}
			break;
		case BF_TYPE.BF_TYPE_DAMAGE:
			fn.Text = "Power up!";

			break;
		case BF_TYPE.BF_TYPE_PROTECT:
			fn.Text = "Protect!";
			break;
		case BF_TYPE.BF_TYPE_DEFEND:
			fn.Text = "Defend up!";
			if(buffers.Find("defend_effect") == null)
			{
				Transform go = Instantiate( GamePerfabTable.Instance.ItemEffect[0] , buffers.position , mTrans.rotation) as Transform;
				go.name = "defend_effect";
				go.parent = buffers;
				go.localPosition += - Vector3.forward * 0.5f;
				// Taller agents (over 1.9) get a ScaleParticle with Scale = height/1.8.
				if (GetHeight() > 1.9f)
				{
					ScaleParticle ScaleParticle_ = go.gameObject.AddComponent<ScaleParticle>();
					ScaleParticle_.Scale = GetHeight()/1.8f;
				}
			}
			break;
		case BF_TYPE.BF_TYPE_MOVING:
			// The Param is scaled by 10. Param 2 gives 20.
			moveCostAP_PS = 10 * Param;
			fn.Text = "Moving power!";
			break;
		case BF_TYPE.BF_TYPE_CROSS:
			fn.Text = "Cross bullet!";
			break;
		case BF_TYPE.BF_TYPE_LOCK_SHOOT:
			fn.Text = "Lock shot!";
			break;
		case BF_TYPE.BF_TYPE_LOCK:
			// Everything here, including the delay increase, is skipped while lock_effect exists,
			// so a repeat lock adds no delay. Param 0.5 shows "+5 delay!".
			if(buffers.Find("lock_effect") == null)
			{
				fn.Text = "+" + ItemManager.Instance.Items[700009].Param*10 + " delay!";
				fn.Type = 3;
				GetComponent<PlatformerPlayerAnimation>().SetFreeze(true);
				HelperFunctions.SetColor(model,Color.blue,"freeze",0,99999);
				delay += ItemManager.Instance.Items[700009].Param;
				GameUI.Instance.CheckUpdateDelay(id);
				
				Transform go = Instantiate( GamePerfabTable.Instance.ItemEffect[22] , buffers.position , GamePerfabTable.Instance.ItemEffect[22].transform.rotation) as Transform;
				go.name = "lock_effect";
				go.parent = buffers;
				float scale = GetHeight()/1.8f;
				go.localScale = new Vector3(scale,scale,scale);
			}
			break;
		case BF_TYPE.BF_TYPE_FREEZE:
			moveCostAP_PS = 10 * Param;
			MoveSlow = true;
			fn.Text = "Freeze!";
			fn.Type = 3;
			HelperFunctions.SetColor(model,Color.blue,"freeze",0,99999);
			break;
		case BF_TYPE.BF_TYPE_ICE:
			fn.Text = "Ice bullet!";
			break;
		case BF_TYPE.BF_TYPE_POISON_SHOOT:
			fn.Text = "Poison shot!";
			break;
		case BF_TYPE.BF_TYPE_POISON:
			HelperFunctions.SetColor(model,Color.green,"poison",0,99999);
			break;
		case BF_TYPE.BF_TYPE_HEALTH_SHOOT:
			fn.Text = "Cure shot!";
			break;
		case BF_TYPE.BF_TYPE_ZOMBIE_SHOOT:
			fn.Text = "Zombie shot!";
			break;
		case BF_TYPE.BF_TYPE_ZOMBIE:
			isZombie = true;
			HelperFunctions.SetColor(model,new Color(0.3f,0.3f,0.3f),"zombie",0,99999);
			break;	
		case BF_TYPE.BF_TYPE_REVIVE_SHOOT:
			fn.Text = "Revive shot!";
			break;
		case BF_TYPE.BF_TYPE_FIRE_SHOOT:
			fn.Text = "Fire shot!";
			break;
		case BF_TYPE.BF_TYPE_ICE_SHOOT:
			fn.Text = "Ice shot!";
			break;
		case BF_TYPE.BF_TYPE_CLANPOWER:
			if(buffers.Find("clanPower_effect") == null)
			{
				fn.Text = "Clan power!";
				Transform go = Instantiate( GamePerfabTable.Instance.ItemEffect[24] , buffers.position , mTrans.rotation) as Transform;
				go.name = "clanPower_effect";
				go.parent = buffers;
				go.localPosition += - Vector3.forward * 0.5f;
			}
			else fn.Text = string.Empty;
			break;
		case BF_TYPE.BF_TYPE_BLINDSNOW_SHOT:
			fn.Text = "Blind shot!";
			break;
		case BF_TYPE.BF_TYPE_ADDELAY:
			// The shown amount is Param*10 truncated, while delay grows by the full Param.
			int delayAdd = (int)(Param*10);
			fn.Text = "+" + delayAdd + " delay!";
			fn.Type = 3;
			delay += Param;
			
			GameUI.Instance.CheckUpdateDelay(id);
			break;
		case BF_TYPE.BF_TYPE_BLIND:
		case BF_TYPE.BF_TYPE_BLINDSNOW:
			fn.Text = "Blind!";
			// The blind screen is used only for the local player: mode 0 for BLIND, 1 for
			// BLINDSNOW.
			if(isMine())
				GameUI.Instance.SetCandyScreen(true, BufferType == BF_TYPE.BF_TYPE_BLIND ? 0 : 1);
			
			break;
		case BF_TYPE.BF_TYPE_JESTER:
			fn.Text = "Defend down!";
			fn.Type = 3;
			// Sets scale 0.72. RemoveBuffer restores 1.2.
			mTrans.localScale = Vector3.one * 0.6f * 1.2f;
			break;
		case BF_TYPE.BF_TYPE_BURNING:
			if(buffers.Find("burning_effect") == null)
			{
				Transform go = Instantiate( GamePerfabTable.Instance.ItemEffect[27] , buffers.position , mTrans.rotation) as Transform;
				go.name = "burning_effect";
				go.parent = buffers;
				go.localPosition += - Vector3.forward * 0.5f;
			}
			break;
		case BF_TYPE.BF_TYPE_BLOOD:
			break;
		case BF_TYPE.BF_TYPE_SCARECROW:
			// Follows the last registered agent for 3 seconds.
			StartCoroutine(SetCameraTargetTimer(3f));
			break;
		case BF_TYPE.BF_TYPE_SILENCE:
			fn.Text = "Silence!";
			fn.Type = 3;
			if(isMine())
				GameUI.Instance.LockItem(true);
			break;
        default:
            fn.Text = string.Empty;
            break;
		}
		// Under fog, popups for agents outside the local player's team show no text.
		if(MainGame.Instance.Fog && teamId != MainGame.Instance.minePlayer.teamId)
			fn.Text = string.Empty;
	}
	
	private IEnumerator SetCameraTargetTimer(float timer)
	{
		// The old target is restored only if the camera still follows the temporary one, so a
		// target set in between is kept.
		CameraScrolling cam = MainGame.Instance.GetCameraScrolling();
		Transform oldTar = cam.target;
		Transform newTar = MainGame.Instance.targets[MainGame.Instance.targets.Count-1].mTrans;
		cam.SetTarget(newTar);
		yield return new WaitForSeconds(timer);
		if(cam.target == newTar)
			cam.SetTarget(oldTar);
	}
	
	public virtual void RemoveBuffer(BF_TYPE BufferType)
	{
		switch(BufferType)
		{
		case BF_TYPE.BF_TYPE_DEFEND:
			Transform defend = buffers.Find("defend_effect");
			if(defend)
				Destroy(defend.gameObject);
			break;
		case BF_TYPE.BF_TYPE_DAMAGE:
			break;
		case BF_TYPE.BF_TYPE_DOUBLE:
			if(MainGame.Instance.inTutorial 
			&& MainGame.Instance.TutoralState == 1
			&& this is Player)
			{
					// Ending the double-shot buff on the Player during tutorial step 1 moves the
					// tutorial to step 2 and sends the new state.
					MainGame.Instance.TutoralState = 2;
					CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTutorialState((byte)MainGame.Instance.TutoralState));
			}
			Transform _double = buffers.Find("double_effect");
			if(_double)
				Destroy(_double.gameObject);
			break;
		case BF_TYPE.BF_TYPE_PROTECT:
			// Removing PROTECT spawns protect_effect under buffers, offset 0.8 up and 0.5 back.
			// Nothing is destroyed.
			Transform go = Instantiate(GamePerfabTable.Instance.ItemEffect[3] , buffers.position , mTrans.rotation) as Transform;
			go.name = "protect_effect";
			go.parent = buffers;
			go.localPosition += new Vector3(0 , 0.8f , -0.5f);
			break;
		case BF_TYPE.BF_TYPE_FREEZE:
			// Moving cost goes back to 10, whatever its value was before the buff.
			moveCostAP_PS = 10;
			MoveSlow = false;
			HelperFunctions.SetColorBack(model,"freeze");
			break;
		case BF_TYPE.BF_TYPE_LOCK:
			HelperFunctions.SetColorBack(model,"freeze");
			GetComponent<PlatformerPlayerAnimation>().SetFreeze(false);
			Transform lockEffect = buffers.Find("lock_effect");
			if(lockEffect)
				Destroy(lockEffect.gameObject);
			break;
		case BF_TYPE.BF_TYPE_POISON:
			HelperFunctions.SetColorBack(model,"poison");

			break;		
		case BF_TYPE.BF_TYPE_ZOMBIE:
			isZombie = false;
			HelperFunctions.SetColorBack(model,"zombie");
			break;
		case BF_TYPE.BF_TYPE_MOVING:
			moveCostAP_PS = 10;
			break;
		case BF_TYPE.BF_TYPE_CLANPOWER:
			Transform clanPower = buffers.Find("clanPower_effect");
			if(clanPower)
				Destroy(clanPower.gameObject);
			break;
		case BF_TYPE.BF_TYPE_BLIND:
		case BF_TYPE.BF_TYPE_BLINDSNOW:
			if(isMine())
				GameUI.Instance.SetCandyScreen(false,0);
			break;
		case BF_TYPE.BF_TYPE_JESTER:
			mTrans.localScale = Vector3.one * 1.2f;
			break;
		case BF_TYPE.BF_TYPE_BURNING:
			Transform burning = buffers.Find("burning_effect");
			if(burning)
				Destroy(burning.gameObject);
			break;
		case BF_TYPE.BF_TYPE_SILENCE:
			if(isMine())
				GameUI.Instance.LockItem(false);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Returns false when no weapon is equipped.
	/// </summary>
	public bool IsCharging()
	{
		if(wm.GetCurrentWeapon())
			return wm.GetCurrentWeapon().Ready;
		return false;
	}
	
	public Vector3 GetGunpoint()
	{
		// With direction (0,0,-1), gunPointX 0.3 and height 2, the offset is (0,1,-1). Y is
		// replaced by half the height, and z is kept as it is.
		Vector3 gunposition 	= pc.movement.direction;
		gunposition.x			*= gunPointX;
		gunposition.y			= GetHeight() * 0.5f;
		return gunposition + mTrans.position;
	}
	
	public void SetMoving(bool _moving)
	{
		pc.movement.isMoving	= _moving;
	}
	
	private IEnumerator DelayHide(float hideTime)
	{
		yield return new WaitForSeconds(hideTime);
		// Acts only under fog: the agent is moved 100 units left of the level bounds, out of view.
		if(MainGame.Instance.Fog)
			mTrans.position = new Vector3(LevelAttributes.Instance.bounds.xMin - 100,0,0);
	}

	public void HideAfterSec(float delaytime)
	{
		StartCoroutine(DelayHide(delaytime));
	}
	
	public void UpdateMyInfo( byte infoType , int int_param, float float_param )
	{
		// Only PT_DISCONNECTED is handled. Other info types do nothing.
		switch( (TransBattleVariables.PLAYER_INFO_TYPE)infoType )
		{
			case TransBattleVariables.PLAYER_INFO_TYPE.PT_DISCONNECTED:
				Disconnect	= true;
				if(mHealthBar)
					mHealthBar.SetPlayerName( AgentName + " (BOT)" );
				break;
		}
	}
	
	public void LoadAccessoryEffect()
	{
		if(equiplist == null)
			return ;
		int chain1 = 0; int chain2 = 0;
		int effectID1 = -1; int effectID2 = -1;
		foreach(SPlayerSimpleEquipment equip in equiplist)
		{
			// Counts equipment in parts 2–5 that have flag bit 2 set. It tracks up to two distinct
			// effect ids, and a third distinct id is ignored.
			if(equip.part >= 2 && equip.part <= 5)
			{
				if((equip.itemflag & 2)==0 )continue;
				// The effect id is the hundreds and thousands digits: itemID 123456 gives 1234 %
				// 100 = 34.
				int ef = (equip.itemID/100) % 100;
				
				if(effectID1 == -1)
				{
					effectID1 = ef; chain1 = 1;
				}
				else
				if(ef == effectID1)
					chain1 ++;
				else
				if(effectID2 == -1)
				{
					effectID2 = (equip.itemID/100) % 100; chain2 = 1;
				}
				else
				if(ef == effectID2)
					chain2 ++;
			}
		}//foreach


		// A set effect appears only with at least two matching pieces. AccessoryEffect is indexed
		// by id minus 1.
		if(effectID1 != -1 && chain1 >= 2)
		{
			Transform go = Instantiate( GamePerfabTable.Instance.AccessoryEffect[effectID1-1] , buffers.position,Quaternion.identity) as Transform;
			go.name = "accessoryeffect";
			if(go.FindChild("Glow") != null)
				Destroy(go.FindChild("Glow").gameObject);
			// Emission scale is chain / (12 - 2*chain): 2 pieces give 0.25, 3 give 0.5 and 4 give
			// 1.
			float param = ((float)chain1) / (12-2 * chain1);
			foreach(Transform g in go)
			{
				g.particleEmitter.minEmission *= param;
				g.particleEmitter.maxEmission *= param;
			}
			go.parent = buffers;
		}
		if(effectID2 != -1 && chain2 >= 2)
		{
			Transform go = Instantiate( GamePerfabTable.Instance.AccessoryEffect[effectID2-1] , buffers.position,Quaternion.identity) as Transform;
			go.name = "accessoryeffect";
			if(go.FindChild("Glow") != null)
				Destroy(go.FindChild("Glow").gameObject);
			float param = ((float)chain2) / (12-2 * chain2);
			foreach(Transform g in go)
			{
				g.particleEmitter.minEmission *= param;
				g.particleEmitter.maxEmission *= param;
			}
			go.parent = buffers;
		}
	
	}
}
