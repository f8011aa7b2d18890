using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : Agent {
	public static class WING { public const int NONE = 0; }
	#region var		
	[HideInInspector]
	public float lastPower;
	[HideInInspector]
	public int ExpResult;
	
	protected float rateTimer;
	protected int lastSyncDirection = 0;
	protected float MOVE_SENDRATE = 0.06f;
	protected Vector3 lastSyncPosition = Vector3.zero;
	protected bool lastIsMoving = false;
	
	[HideInInspector]
	public Vector3 lastDir = Vector3.zero;
	
	[HideInInspector]
	public bool teleportControl=false;
	[HideInInspector]
	public sbyte teleportCardIndex=0;
	protected Vector3 teleportPosition;

	float lastSyncAngle = 0;
	[HideInInspector]
	public float CurAimAngle = 45;
	[HideInInspector]
	public float LastAimAngle = 45;
	
	[HideInInspector]
	public Ghost MyGhost;
	
	[HideInInspector]
	public int WingType;
	private Transform ghostBody;
	
	bool lockControl = false;
	
	protected float aimSpeed = 20;
	
	int m_TranslateRound = 1; // 二重脱逃用
	/// <summary> 二重脱逃回合 </summary>
	public int TranslateRound {
		get { return m_TranslateRound; }
		set { m_TranslateRound = value; }
	}
	
	#endregion
	
	#region Function
	public void LockControl(bool _yes)
	{
		lockControl = _yes;
	}
	public bool IsLockControl()
	{
		return lockControl;
	}
	
	protected IEnumerator DownloadModel (string meshName) {
		int avatarSkinType = 0;
		SRoomPlayerInfo playerInfo = PlayerInfomation.Instance.GetRoomPlayerInfo(AgentName);
		int setID = -1;

		if (playerInfo != null)
		{
			avatarSkinType = GUI_AvatarModelManager.Instance.GetCharacterSkinType(playerInfo.simpleEquipmentlist);
			if (avatarSkinType > 0 && avatarSkinType <= GamePerfabTable.Instance.MaskDatas.Length)
			{
				meshName = GamePerfabTable.Instance.MaskDatas[avatarSkinType-1].CharacterBundleName;
				if (avatarSkinType >= 27 && avatarSkinType < 99)
				{
					setID = GamePerfabTable.Instance.MaskDatas[avatarSkinType-1].param0;
				}
			}
			else if (avatarSkinType == 0) // 無装備の時
			{
				setID = GUI_AvatarModelManager.Instance.CalculateSetID(playerInfo.simpleEquipmentlist);
				switch(setID)
				{
				case 10: // Darkness
					meshName += "_DEpic01";
					setID = -1;
					break;
				case 11: // Light
					meshName += "_LEpic01";
					setID = -1;
					break;
				default:
					break;
				}
			}

			equiplist = playerInfo.simpleEquipmentlist;
		}
				
		Transform appearVFX = (Transform) Instantiate(GamePerfabTable.Instance.bundle_appear_VFX, base.transform.position + Vector3.up * GetHeight() * 0.5f, Quaternion.identity);
		appearVFX.parent = base.transform;
		
		WWW www = BundleManager.GetInstance().GetWWW(meshName+".assetBundles");
		yield return www;
		
		GameObject mesh = (GameObject) Instantiate(www.assetBundle.Load(meshName, typeof(GameObject)),mTrans.position, mTrans.rotation);

		if(avatarSkinType > 0 && avatarSkinType <= GamePerfabTable.Instance.MaskDatas.Length)
		{
			if (GamePerfabTable.Instance.MaskDatas[avatarSkinType-1].haveColor)
			{
				mesh.GetComponentInChildren<Renderer>().materials[1].color = GamePerfabTable.Instance.MaskDatas[avatarSkinType-1].colors;
			}
		}
		
		model = mesh.transform;
		mesh.name="model";
		mesh.AddComponent<PlatformerPlayerSound>();
		
		mesh.transform.parent = mTrans;
		mesh.transform.localScale = Vector3.one;

		// 実行時にAnimationClipを登録してModelに追加する
		foreach(AnimationState anim in GamePerfabTable.Instance.animation)
		{
			mesh.animation.AddClip(anim.clip, anim.name);
		}
		
		LoadAccessoryEffect();
		
		if(setID != -1)
		{
			Material tex = www.assetBundle.Load(meshName+"_"+GamePerfabTable.Instance.CharacterSkinName[setID-1], typeof(Material)) as Material;
			if (tex == null)
			{
				LogManager.Log_Error("load fail: " + meshName+"_"+GamePerfabTable.Instance.CharacterSkinName[setID-1]);
			}
			Renderer[] rds = mesh.GetComponentsInChildren<Renderer>();
			foreach(Renderer rd in rds)
			{
				if (tex != null)
				{
					rd.material = tex;
				}
			}
		}
		
		if(WingType > 0)
		{
			Transform wing = (Transform)Instantiate(GamePerfabTable.Instance.Wings[WingType-1]);
			
			if(GamePerfabTable.Instance.WingEffect[WingType-1] != null)
			{
				Transform wingEffect = (Transform)Instantiate(GamePerfabTable.Instance.WingEffect[WingType-1]);
				wingEffect.parent = wing;
				wingEffect.localPosition = -Vector3.forward * 0.5f;
				wingEffect.localRotation = Quaternion.identity;
			}
			
			wing.animation.wrapMode = WrapMode.Loop;
			
			Transform t = mesh.transform.Find("Root/Bip001/Bip001 Pelvis/Bip001 Spine");
			wing.parent = t;
			wing.localPosition = Vector3.zero;
			wing.localRotation = Quaternion.Euler(-90,90,0);
		}

		GetComponent<PlatformerPlayerAnimation>().SetAnimStart();
		
		
		weaponPort = mTrans.Find(WeaponPortRight);
		weaponPort2 = mTrans.Find("model/Root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand");
		headPort = mTrans.Find(HeadPortAddress);
		
		if (appearVFX)
		{
			Destroy(appearVFX.gameObject);
		}
		
		yield return null; 
	}

	override protected void Start () {
		StartCoroutine(DownloadModel(gameObject.name.Substring(0,gameObject.name.Length-7)));
		
		ghostBody = (Transform) Instantiate(GamePerfabTable.Instance.Ghost,mTrans.position, mTrans.rotation);
		MyGhost = ghostBody.GetComponent<Ghost>();
		MyGhost.body = this;
		MyGhost.BundleName = gameObject.name.Substring(0,gameObject.name.Length-7);
		ghostBody.gameObject.SetActiveRecursively(false);
		
		base.Start();
		
		if (MainGame.Instance.inTutorial == true)
		{
			CurAimAngle = 30;
		}
		
		moveCostAP_PS = 10;
	}
	
	public void UseCard(int index,int cardType){
		if(GamePerfabTable.Instance.ItemUsedEffect != null)
		{
			Instantiate(GamePerfabTable.Instance.ItemUsedEffect,buffers.position,Quaternion.identity);
		}
		
		itemUsed = true;

		if(cardType == 5)
		{
			if (index == 99){
				TranslateRound = 0;	
			}
			MainGame.Instance.sound.Play("Transport",gameObject);
			shooted = true;
			MainGame.Instance.LeaveTime();
			
			Instantiate(GamePerfabTable.Instance.ItemEffect[7],buffers.position,Quaternion.identity);
			
			// カメラ追従の切り替え
			if (MainGame.Instance.Fog == false)
			{
				MainGame.Instance.GetCameraScrolling().SetTarget(mTrans);
			}
		}
		else if(cardType == 12)
		{
			GameUI.Instance.CheckUpdateDelay(id);
		}
		else if(cardType == 14)
		{
			MainGame.Instance.sound.Play("useItemTemp",gameObject);
			
			Instantiate(GamePerfabTable.Instance.ItemEffect[12],buffers.position,Quaternion.identity);
		}
		else if(cardType == 15)
		{
			MainGame.Instance.sound.Play("useItemTemp",gameObject);
			
			ActionPoint += MaxActionPoint*0.5f;
			if(ActionPoint>MaxActionPoint)
			{
				ActionPoint = MaxActionPoint;
			}
			Instantiate(GamePerfabTable.Instance.ItemEffect[13],buffers.position,Quaternion.identity);
		}
		else
			MainGame.Instance.sound.Play("useItemTemp",gameObject);
		
		GameUI.Instance.SetTranslateButtonVisable(false);
	}
	
	public void UpdateControl()
	{
#if UNITY_WEBPLAYER
		if(!Application.isFocused)
		{
			return;
		}
#endif
		if(InputController.Instance.isButtonDown(InputController.ControllerButtons.Pause))
		{
			// Tutorialの中であればForecast Cancelで比較のTutorialに飛ばす
			if (MainGame.Instance.inTutorial == true && MainGame.Instance.TutoralState == 3)
			{
				GameUI.Instance.ShowDelayTutorial();
				return;
			}
			
			if(CS_Main.Instance)
			{
				CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentSkip());
				this.SendMessage("SetControllable",false,SendMessageOptions.DontRequireReceiver);
				GameUI.Instance.SetPlayerUIVisable(false);
				return;
			}
		}
		if(InputController.Instance.isButtonPressing(InputController.ControllerButtons.AxisUp))	
		{
			MainGame.Instance.PlayAimSound();
			CurAimAngle+=aimSpeed*Time.deltaTime;
	
			if (CurAimAngle>89)
			{
				CurAimAngle = 89.9F;
			}
			else 
			{
				aimSpeed += 20*Time.deltaTime;
			}
		}
		else if(InputController.Instance.isButtonPressing(InputController.ControllerButtons.AxisDown))	
		{
			MainGame.Instance.PlayAimSound();
			CurAimAngle-=aimSpeed*Time.deltaTime;

			if (CurAimAngle <-89)
			{
				CurAimAngle = -89.9F;
			}
			else 
			{
				aimSpeed += 20*Time.deltaTime;
			}
		}
		else if(InputController.Instance.isButtonUp(InputController.ControllerButtons.AxisUp) ||
				InputController.Instance.isButtonUp(InputController.ControllerButtons.AxisDown))
		{
			aimSpeed = 20;
			MainGame.Instance.StopAimSound();
		}
		else if(InputController.Instance.isButtonPressing(InputController.ControllerButtons.FreeAim))
		{
			if (InputController.controlType == InputController.ControllerType.Mobile)
			{
				// モバイルのとき
				Vector3 tmpVec = InputController.Instance.getAimVector();
				pc.movement.direction.x = (tmpVec.x >0)?1:-1;
				pc.movement.direction.y = 0;
				pc.movement.direction.z = 0;
				Vector3 aimVec = tmpVec;
				CurAimAngle = Vector3.Angle (pc.movement.direction,aimVec);
				if(tmpVec.y < 0)
					CurAimAngle = -CurAimAngle;
				return;
			}
			
			// PCのとき
			
			Vector3 tmpMousePos = MainGame.Instance.mousePosition;
			
			//Change Direction
			pc.movement.direction.x = (tmpMousePos.x > mTrans.position.x)?1:-1;
			pc.movement.direction.y = 0;
			pc.movement.direction.z = 0;

			Vector3 gunpoint = GetGunpoint();
			Vector3 aimVector = tmpMousePos - gunpoint;
			CurAimAngle = Vector3.Angle (pc.movement.direction,aimVector);

			if(tmpMousePos.y < gunpoint.y) {
				CurAimAngle = -CurAimAngle;
			}
		}
	}
	//Update card from keyboard,then send card use info to other players.
	public void UpdateCardUse()
	{
#if UNITY_WEBPLAYER
		if(!Application.isFocused)
		{
			return;
		}
#endif
		if(itemUsed) return;
		for(sbyte i =0;i<10;i++)
		{
			if(((Input.GetKeyDown ((KeyCode)('1'+i))) && i<9)||(Input.GetKeyDown ((KeyCode)('0')) && i==9)) {
				if(PlayerInfomation.Instance.RoomSetting.gameMode.Get()==EGameMode.eGameMode_Train){
					if(IsControllable()){
						CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTrainingWeapon((byte)i));
					}
					return;
				}
				if(GameUI.Instance.IsItemAllLocked)
				{
					return;
				}
				
				
				foreach(SItemInfo info in MenuObject.Instance.GetCurrentEquipmentList())
				{
					if(info.slot == 11+i && info.count>0){
						ItemData item = null;
						if(ItemManager.Instance.Items.TryGetValue(info.ID ,out item) && item.Description=="card")
						{
							GUI_ToolTipManager.Instance.Hide(info.ID);
							
							if(item.SubType == 5)	//teleport card
							{
								LogManager.Log_Debug("Use teleport");
								teleportControl = true;
								teleportCardIndex = (sbyte)(info.slot-11);
								return;
							}
							else
							{
								LogManager.Log_Debug("Use item");
								if(CS_Main.Instance)
								{
									CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTryUseCard(i));
								}
							}
							continue;
						}
					}
				}
			}
		}
	}
	
	//Send info to server.Were can i send to.leave this to server to send.
	public void SyncPositionToServer(bool imm) {
		if (!imm && rateTimer>0) {
			rateTimer-=Time.deltaTime;
			return;
		}
		rateTimer=MOVE_SENDRATE;
		
		int dir = (pc.movement.direction.x<0)?-1:1;
		if (lastSyncDirection!=dir) {
			lastSyncDirection = dir;
			if(CS_Main.Instance)
			{
				CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentSwitchDirection((sbyte)dir));
			}
		}
		
		//射撃準備中は移動通知を送らない考慮
		if (!pc.IsMoving() && !shooted && lastSyncAngle != CurAimAngle)
		{
			lastSyncAngle = CurAimAngle;
			if(CS_Main.Instance)
			{
				CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.RotateShootAngle(CurAimAngle));
			}
		}
		
		
		if (lastSyncPosition!=mTrans.position || lastIsMoving != pc.IsMoving())
		{
			lastSyncPosition = mTrans.position;
			lastIsMoving = pc.IsMoving();
			if(CS_Main.Instance)
			{
				int stateAction = 0;
				if (pc.IsMoving())
				{
					stateAction |= (1<<1);
				}
				
				if (pc.movement.direction.x > 0)
				{
					stateAction |= (1<<0);
				}
				
					CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTryMove(lastSyncPosition, (sbyte)stateAction));
			}
		}
		
	}

	protected override void LateUpdate ()
	{
		if( IsControllable() && isMine() && MainGame.Instance.GamePaused == false)
		{
			if(teleportControl)
			{
				if(InputController.Instance.isButtonDown(InputController.ControllerButtons.Teleport))
				{
					Vector3 v = MainGame.Instance.GetMouse3DPosition();
					if (MainGame.Instance.rotateMap == true)
					{
						if (v.x > LevelAttributes.Instance.bounds.xMax)
							v.x = LevelAttributes.Instance.bounds.xMin + (v.x - LevelAttributes.Instance.bounds.xMax);
						else if (v.x < LevelAttributes.Instance.bounds.xMin)
							v.x = LevelAttributes.Instance.bounds.xMax + (v.x - LevelAttributes.Instance.bounds.xMin);
					}
					
					if(GameUI.Instance.CheckTranslatePosition(v))
					{
						if(CS_Main.Instance)
						{
							if (MainGame.Instance.inTutorial == true)
							{
								MainGame.Instance.TutoralState = 3;
							}
							CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTryUseCardPosition(teleportCardIndex, v));
							teleportPosition = v;
							teleportControl = false;
						}
					}
				}
				else if(InputController.Instance.isButtonUp(InputController.ControllerButtons.TeleportCancel))
				{
					teleportControl = false;
				}
			}
			else
			{
				UpdateCardUse();
				
				if(shooted==false && (bool)wm.GetCurrentWeapon() && 
					pc.isGrounded() && lockControl == false)
				{
					UpdateFireCharge();
				}
				
				// 弾道予測の間は動かさない
					if(lockControl == false)
					{
						UpdateControl();
					}

				SyncPositionToServer(false);
			}
		}
		
		if(isMine() && InputController.Instance.isButtonDown(InputController.ControllerButtons.Switch) && !IsCharging())
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTrySwitchWeapon());
		}
		
		
		base.LateUpdate();
		
		if(pc.IsMoving() && MainGame.Instance.cur_player != this)
		{
			SetMoving(false);
		}
		
		if(IsControllable() && !pc.IsMoving () && !shooted &&  !MainGame.Instance.GameEnd && headPort != null)
		{
			headPort.localRotation = Quaternion.Euler(0, 0, CurAimAngle*0.5F);
		}
	}
	
	
	protected void UpdateFireCharge()
	{
#if UNITY_WEBPLAYER
		if(!Application.isFocused)
		{
			return;
		}
#endif
		
		if(InputController.controlType == InputController.ControllerType.Mobile)
		{
			// モバイルのとき
			if(InputController.Instance.isButtonUp(InputController.ControllerButtons.FreeAim))
			{
				if((int)(GUI_AimBoard.Instance.firePower*70) <= 0)
				{
					return;
				}
				
				Vector3 lastDir  = new Vector3(Mathf.Cos(CurAimAngle*Mathf.Deg2Rad)*(pc.GetDirection().x > 0 ? 1.0f:-1.0f),
					Mathf.Sin(CurAimAngle*Mathf.Deg2Rad),0);
				lastDir += GetGunpoint();
				wm.GetCurrentWeapon().Power = GUI_AimBoard.Instance.firePower*wm.GetCurrentWeapon().MaxPower;
				wm.GetCurrentWeapon().Ready = true;
				wm.GetCurrentWeapon().Fire(lastDir,(int)ProtocolBattle.eWeaponHoldType.RELEASE);
				LastAimAngle = CurAimAngle;
			}
			else if(InputController.Instance.isButtonUp(InputController.ControllerButtons.Fire1))
			{
				Vector3 lastDir  = new Vector3(Mathf.Cos(LastAimAngle*Mathf.Deg2Rad)*(pc.GetDirection().x > 0 ? 1.0f:-1.0f),
					Mathf.Sin(LastAimAngle*Mathf.Deg2Rad),0);
				lastDir += GetGunpoint();
				wm.GetCurrentWeapon().Power = lastPower;
				wm.GetCurrentWeapon().Ready = true;
				wm.GetCurrentWeapon().Fire(lastDir,(int)ProtocolBattle.eWeaponHoldType.RELEASE);
				LastAimAngle = CurAimAngle;
			}
		}
		else
		{
			Vector3 lastDir  = new Vector3(Mathf.Cos(CurAimAngle*Mathf.Deg2Rad)*(pc.GetDirection().x > 0 ? 1.0f:-1.0f),
				Mathf.Sin(CurAimAngle*Mathf.Deg2Rad),0);
			lastDir += GetGunpoint();
			if(InputController.Instance.isButtonDown(InputController.ControllerButtons.Jump))
			{
				wm.GetCurrentWeapon().Fire(lastDir,(int)ProtocolBattle.eWeaponHoldType.NEW);
				GameUI.Instance.SetTranslateButtonVisable(false);
			}
			else if(InputController.Instance.isButtonPressing(InputController.ControllerButtons.Jump))
			{
				wm.GetCurrentWeapon().Fire(lastDir,(int)ProtocolBattle.eWeaponHoldType.HOLD);
			}
			else if(InputController.Instance.isButtonUp(InputController.ControllerButtons.Jump))
			{
				wm.GetCurrentWeapon().Fire(lastDir,(int)ProtocolBattle.eWeaponHoldType.RELEASE);		
			}
		}
	}
	
	private void OnRevivePopUpCloseEvent(PopupEndResult result)
	{
		switch(result)
		{
		case PopupEndResult.OK:
			foreach(SItemInfo info in MenuObject.Instance.GetCurrentEquipmentList())
			{
				if(info.slot >= 11 && info.slot <=15 && info.count>0)
				{
					ItemData item = null;
					if(ItemManager.Instance.Items.TryGetValue(info.ID ,out item) && item.SubType == 12)
					{
						if(CS_Main.Instance)
						{
							CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTryUseCard((sbyte)(info.slot-11)));
						}
						break;
					}
				}
			}
			break;
		case PopupEndResult.CANCEL:
			ghostBody.gameObject.SetActiveRecursively(true);
			
			MyGhost.Init();
			
			if(!isMine()) 
				ghostBody.position = new Vector3(-1000,-1000,0);
			else 
			{
				ghostBody.position = mTrans.position;
				ghostBody.rotation = mTrans.rotation;
				
				GameUI.Instance.SetGhostUIVisible(true);
			}
			break;
		default:
			break;
		}
	}
	
	IEnumerator ShowRevivePopUp()
	{
		GUI_PopUpManager.Instance.ShowSimplePopup("Revive", Localization.instance.Get("Confirm_Revive"), "NO", "YES", OnRevivePopUpCloseEvent);
		yield return new WaitForSeconds(4f);
		
		GUI_PopUpManager.Instance.CloseSimplePopup();
	}
	
	public override void OnDeath()
	{
		base.OnDeath();
		bool popupshow = false;
		if(isMine() && !MainGame.Instance.GameEnd) {
			SRoomSettingInfo roomSetting = PlayerInfomation.Instance.RoomSetting;
			if (roomSetting == null || ((roomSetting.setting & EGameSetting.eGameSetting_Item) != 0 &&
				PlayerInfomation.Instance.RoomIsDeadEye == false && roomSetting.gameMode.Get() != EGameMode.eGameMode_Train))
			{
				foreach(SItemInfo info in MenuObject.Instance.GetCurrentEquipmentList())
				{
					if(info.slot >= 11 && info.slot <16 && info.count>0)
					{
						ItemData item = null;
						if(ItemManager.Instance.Items.TryGetValue(info.ID ,out item) && item.SubType == 12)
						{
							StartCoroutine(ShowRevivePopUp());
							popupshow = true;
							break;
						}
					}
				}
			}
		}
		
		
		if(popupshow == false)
		{		
			ghostBody.gameObject.SetActiveRecursively(true);
			
			MyGhost.Init();
			
			if(!isMine()) 
				ghostBody.position = new Vector3(-1000,-1000,0);
			else 
			{
				ghostBody.position = mTrans.position;
				ghostBody.rotation = mTrans.rotation;
				
				GameUI.Instance.SetGhostUIVisible(true);
			}
		}
	}
	
	#endregion
}
