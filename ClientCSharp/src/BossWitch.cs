/*
 * Witch boss that shrinks in steps of 0.2 as its health falls.
 */
using UnityEngine;

public class BossWitch : Boss {
	float currentScale = 1f;
	
	// Use this for initialization
	override protected void Start () {
		base.Start();
		
		moveCostAP_PS = 10;
		currentScale = 1f;
	}
	
	// Update is called once per frame
	override protected void LateUpdate () {
		base.LateUpdate();
		
		if (!AgentActive) {
			return;
		}
		
		float targetScale = 1f;
		// The first stage whose fraction of MaxHealth is at or above health wins. With MaxHealth
		// 100 and health 35 the scale is 0.4, and above 80 it stays 1.
		for(float stage = 0.2f; stage < 1.0f; stage += 0.2f)
		{
			if (health <= (MaxHealth*stage))
			{
				targetScale = stage;
				break;
			}
		}
		
		if (currentScale != targetScale)
		{
			currentScale = targetScale;
			mTrans.localScale = new Vector3(currentScale, currentScale, currentScale);
		}
	}
	
}
