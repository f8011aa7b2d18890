/*
 * Drives a player's ghost while its agent's health is zero or less. The owning client flies it
 * with the axis buttons inside the level bounds, and on jump plays a random emote and sends its
 * index to the server. Ghosts owned by others show only while the wait set by PlayerAnimById runs,
 * then move to outPosititon. Awake caches the transform and Start loads the model from an asset
 * bundle. Init shows and Update hides goType 4 ground objects for the owner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ghost : MonoBehaviour
{
	private Transform model;
	private CharacterController controller;
	/// <summary>
	/// Seconds before an owned ghost takes new input, or before a remote ghost is parked; Update
	/// counts it down.
	/// </summary>
	private float waitTime;
	private Vector3 direction;
	
	private GameObject coinModel;
	
	[SerializeField] private Material m_DesaturatedMat;
	
	[HideInInspector] public Agent 	body;
	[HideInInspector] public string BundleName;
	
	[HideInInspector] public Transform	mTrans;
	
	/// <summary>
	/// Emote clip names in the order DownloadModel met them; an action id indexes this list, and id
	/// 10 is the coin clip.
	/// </summary>
	List<string> GhostAnims = new List<string>();
	
	private int currentMode;
	
 	
	Vector3 outPosititon = new Vector3(-1000,-1000,0);
	
	/// <summary>
	/// Ids outside the list other than 10 are ignored; otherwise the ghost snaps to the pose and
	/// waits for the clip length plus 0.1 s.
	/// </summary>
	public void PlayerAnimById(Vector3 position,float angleY, int _id)
	{
		if((_id >= 0 && _id < GhostAnims.Count) || _id == 10)
		{
			mTrans.position = position;
			mTrans.rotation = Quaternion.Euler(0, angleY,0);
			
			if(_id == 10)
			{
				coinModel.SetActiveRecursively(true);
				// Lengths come from this object's Animation, whose clips DownloadModel copied onto
				// the model.
				waitTime = animation["Ghost_Coin_1"].length+0.1f;
				
				if(model)
				{
					MainGame.Instance.SwitchTransform(model,mTrans.position, mTrans.rotation);
					model.animation.CrossFade("Ghost_Coin_1");
				}
			}else{
				coinModel.SetActiveRecursively(false);
				waitTime = animation[GhostAnims[_id]].length+0.1f;
				
				if(model)
				{
					MainGame.Instance.SwitchTransform(model,mTrans.position, mTrans.rotation);
					model.animation.CrossFade(GhostAnims[_id]);
				}
			}
		}
	}
	
	
	
	protected IEnumerator DownloadModel(string meshName)
	{
		WWW www = BundleManager.GetInstance().GetWWW(meshName +".assetBundles");
		yield return www;
		
		// loaded Model from bundle and setup some states.
		GameObject mesh = Instantiate(www.assetBundle.Load(meshName,typeof(GameObject)),mTrans.position,mTrans.rotation) as GameObject;

		model = mesh.transform;
		mesh.name = "model";
		model.parent = mTrans;
		
		// Every clip except idle, move and coin becomes an emote, in enumeration order.
		foreach(AnimationState anim in animation)
		{
			mesh.animation.AddClip(anim.clip,anim.name);
			
			if(anim.name != "Ghost_Idle_1" && anim.name!="Ghost_Move_1" && anim.name!="Ghost_Coin_1")
			{
				GhostAnims.Add(anim.name);
			}
		}
		
		Renderer MeshRenderer = mesh.GetComponentInChildren<Renderer>();
		// Assigning the desaturated material would lose the model's texture, so _MainTex is saved
		// first and set again.
		Texture oldT = MeshRenderer.material.GetTexture("_MainTex");
		MeshRenderer.material = m_DesaturatedMat;
		MeshRenderer.material.SetTexture("_MainTex", oldT);

		mesh.animation["Ghost_Idle_1"].wrapMode = WrapMode.Loop;
		// Layer -1 keeps idle and move below emotes, which stay on layer 0.
		mesh.animation["Ghost_Idle_1"].layer = -1;
		mesh.animation["Ghost_Move_1"].wrapMode = WrapMode.Loop;
		mesh.animation["Ghost_Move_1"].layer = -1;
		
		mesh.animation.CrossFade("Ghost_Idle_1");
		
		// The coin copy hangs on the right-hand prop bone with its Animation removed, hidden until
		// action 10.
		coinModel = Instantiate(GamePerfabTable.Instance.GroundObjectPrefabs[4]) as GameObject;
		Object.Destroy(coinModel.animation);
		coinModel.transform.parent = model.Find("Root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 Prop1");
		coinModel.transform.localPosition = Vector3.zero;
		coinModel.transform.localRotation = Quaternion.Euler(270,0,0);
		coinModel.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Mode 1 makes the scrolling camera follow this ghost; other modes clear its target.
	/// currentMode lets Update enter mode 1 once per wait.
	/// </summary>
	void SwitchCameraMode(int _mode)
	{	
		var cam = MainGame.Instance.GetCameraScrolling();
		if(_mode == 1)
		{
			cam.SetTarget(transform);
			cam.SetMode(_mode);
		}else{
			cam.SetMode(_mode);
			cam.SetTarget(null);
		}
		
		currentMode = _mode;
	}
	
	void Start () 
	{
		// With no bundle, model stays null, and the model calls below check for that.
		if(BundleName != string.Empty)
		{
			StartCoroutine(DownloadModel(BundleName));
		}
		controller = GetComponent<CharacterController>();
		direction = body.pc.GetDirection();
	}
	
	void Awake()
	{
		mTrans = transform;
	}
	
	public void Init()
	{
		// GhostInitialize
		if(body.isMine())
		{
			for(int i=0;i<MainGame.Instance.groundObj.Count;i++)
			{
				if(MainGame.Instance.groundObj[i].goType == 4)
				{
					MainGame.Instance.groundObj[i].gameObject.SetActiveRecursively(true);
				}
			}
		}
	}
	
	
	void Update () 
	{
		// Positive health means revived. The owner gets camera mode 0 back and the ghost UI and
		// goType 4 objects hidden. Deactivating the object then stops these Updates.
		if(body.health > 0) // not Ghost
		{
			if(body.isMine())
			{
				// Ghost over, back to player.
				SwitchCameraMode(0);
				GameUI.Instance.SetGhostUIVisible(false);
				
				for(int i=0;i<MainGame.Instance.groundObj.Count;i++)
				{
					if(MainGame.Instance.groundObj[i].goType == 4)
					{
						MainGame.Instance.groundObj[i].gameObject.SetActiveRecursively(false);
					}
				}
			}
			
			gameObject.SetActiveRecursively(false);
			
			return;
		}
		
		// Let ghost move freely.
		if(body.isMine())
		{
			Vector3 velocity = Vector3.zero;
			bool IsMoving = false;
		
			// Input is read only once the current wait has run out.
			if(waitTime <= 0)
			{
				if(currentMode == 0)
				{
					SwitchCameraMode(1);
				}
				
				// only let ghost jump.
				if(InputController.Instance.isButtonDown(InputController.ControllerButtons.Jump))
				{
					// Index in [0, Count); the byte is what the request carries.
					byte _id = (byte)Random.Range(0,GhostAnims.Count);
					string selectAnim = GhostAnims[_id];
					waitTime = animation[selectAnim].length;
					// Short emotes still block input for at least 1.1 s.
					if(waitTime < 1.1f)
						waitTime = 1.1f;
					
					if(model)
					{
						model.animation.CrossFade( selectAnim );
					}
					
					if(CS_Main.Instance)
						CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.TryGhostAction( mTrans.position, mTrans.rotation.eulerAngles.y , _id));
				}else{
					
					// Each held axis adds 10 units/s; opposite axes cancel, and diagonals reach
					// about 14.1 units/s.
					if(InputController.Instance.isButtonPressing(InputController.ControllerButtons.AxisUp)){
						velocity.y += 10.0f;
						IsMoving = true;
					}
					
					if(InputController.Instance.isButtonPressing(InputController.ControllerButtons.AxisDown)){
						velocity.y -= 10.0f;
						IsMoving = true;
					}
					
					if(InputController.Instance.isButtonPressing(InputController.ControllerButtons.AxisLeft)){
						velocity.x -= 10.0f;
						IsMoving = true;
					}
						
					if(InputController.Instance.isButtonPressing(InputController.ControllerButtons.AxisRight)){
						velocity.x += 10.0f;
						IsMoving = true;
					}
				}
			}else{
				waitTime -= Time.deltaTime;
			}
			
			if(IsMoving){	
				// move ghost
				controller.Move(velocity * Time.deltaTime);
				// boundary check.
				Vector3 pos = mTrans.position;
				// On a rotating map x wraps by the bounds' width: with xMin 0 and xMax 100, x = -5
				// becomes 95. Otherwise x is clamped.
				if(MainGame.Instance.rotateMap)
				{
					if(pos.x < LevelAttributes.Instance.bounds.xMin)
					{
						pos.x += (LevelAttributes.Instance.bounds.xMax - LevelAttributes.Instance.bounds.xMin);
					}
					if(pos.x > LevelAttributes.Instance.bounds.xMax)
					{
						pos.x += (LevelAttributes.Instance.bounds.xMin - LevelAttributes.Instance.bounds.xMax);
					}
				}else{
					if(pos.x < LevelAttributes.Instance.bounds.xMin)
					{
						pos.x = LevelAttributes.Instance.bounds.xMin;
					}
					if(pos.x > LevelAttributes.Instance.bounds.xMax)
					{
						pos.x = LevelAttributes.Instance.bounds.xMax;
					}
				}
				
				if(pos.y < LevelAttributes.Instance.bounds.yMin)
				{
					pos.y = LevelAttributes.Instance.bounds.yMin;
				}
				if(pos.y > LevelAttributes.Instance.bounds.yMax-390)
				{
					pos.y = LevelAttributes.Instance.bounds.yMax-390;
				}

				mTrans.position = pos;
				
				// Facing changes only with horizontal movement, to ±1 on x, so vertical moves keep
				// the last heading.
				if(velocity.x != 0){
					direction = Vector3.zero;
					direction.x = (velocity.x>0)?1:-1;
				}
				
				if(model)
				{
					model.GetComponent<Animation>().CrossFade("Ghost_Move_1");
				}
			}else if(model)
			{
				model.GetComponent<Animation>().CrossFade("Ghost_Idle_1");
			}	
			
			// Turns toward direction at a rate of 10 per second.
			mTrans.rotation = Quaternion.Slerp(mTrans.rotation, Quaternion.LookRotation(direction), Time.deltaTime * 10);
			
			if(model)
			{
				MainGame.Instance.SwitchTransform(model,mTrans.position, mTrans.rotation);
			}
		}else{
			// For network ghost.
			if(waitTime <= 0)
			{
				mTrans.position = outPosititon;
			}else{
				waitTime -= Time.deltaTime;
			}
		}
	}
}
