/*
 * Pickup marker that the tutorial player walks into. It waits far out of view until
 * SetMagicVisable or SetPhysicVisable moves it into place with one weapon model shown. On contact
 * it hides itself, grants a tutorial weapon that depends on the current tutorial state, refreshes
 * the weapon UI and reports the step complete.
 */
using UnityEngine;

public class Tutorial_MoveTarget : MonoBehaviour 
{
	bool first;
	Transform axe;
	Transform stave;
	
	Vector3 posMagic = Vector3.zero;
	Vector3 posPhy = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		first = true;
		axe = transform.Find("WP_PH_DwarfCannon01");
		stave = transform.Find("WP_MA_WitchStave01");
		
		hide();
		posMagic = new Vector3(17, 8f, 0);
		posPhy = new Vector3(12, 6f, 0);
	}
	
	public void SetMagicVisable()
	{
		stave.renderer.enabled = true;
		transform.localPosition = posMagic;
	}
	
	public void SetPhysicVisable()
	{
		axe.renderer.enabled = true;
		transform.localPosition = posPhy;
	}
	
	void hide()
	{
		// Hiding lifts the target 8000 units up instead of disabling it, so the same object can be
		// shown again later.
		transform.localPosition = new Vector3(17, 8000, 0);
		axe.renderer.enabled = false;
		stave.renderer.enabled = false;
	}
	
	void Update () 
	{
		axe.RotateAround(Vector3.up, 10 * Time.deltaTime);
		stave.RotateAround(Vector3.up, 10 * Time.deltaTime);
	}
	
	void OnTriggerEnter(Collider other)
	{
		LogManager.Log_Debug("arrive target!");
		hide();
		Tutorial_Player p = other.GetComponent<Tutorial_Player>();
		MainTutorial.States curFlag = ((MainTutorial)MainGame.Instance).stateflag;
		
		switch(curFlag)
		{
		case MainTutorial.States.eStateMoveRight:
			p.wm.AddTutorialWeapon(2);
			p.pc.canControl = false;
			break;
		case MainTutorial.States.eStateMoveLeft:
			p.wm.AddTutorialWeapon(1);
			p.wm.SelectWeapon(0);
			p.pc.canControl = false;
			break;
		default:
			break;
		}
		
		GameUI.Instance.WeaponSetup(p);
		
		(MainGame.Instance as MainTutorial).StepComplete(0.1f);
		
		// The first contact keeps the object for reuse by the second weapon step; the second
		// contact destroys it.
		if(first)
		{
			first = false;
		}else{
			Destroy(gameObject);
		}
	}
}
