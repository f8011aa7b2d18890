/*
 * Alternates an animated object between a looping idle lasting a random one to four seconds and a
 * two-second run at ten units per second.
 */
using UnityEngine;

public class Crab : MonoBehaviour 
{
	string IdleName = "LP_Crab_Idle_1";
	string RunName = "LP_Crab_Run_1";

	float timer;
	float moveTimer;

	Transform mTran;
	Vector3 direction;
	// Use this for initialization
	void Start () 
	{
		timer = Random.value*3+1;
		animation.wrapMode = WrapMode.Loop;
		mTran = transform;
		direction = mTran.right;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(timer>0)
		{
			timer -= Time.deltaTime;
			if(timer<=0)
			{
				animation.CrossFade(RunName);
				// Reversed before every run, so successive runs alternate direction along the
				// starting right axis.
				direction = -direction;
				moveTimer = 2;
			}
		}
		else
		{
			if(moveTimer<=0)
			{
				animation.CrossFade(IdleName);
				timer = Random.value*3+1;
			}
			else
			{
				moveTimer -= Time.deltaTime;
				mTran.position += direction*Time.deltaTime*10;
			}
		}
	}
}
