/*
 * Hides every renderer under this object while its Agent's health is zero or less, and shows them
 * again otherwise.
 */
using UnityEngine;

public class HideBodyWhenDie : MonoBehaviour 
{
	private Agent ag;
	private Renderer[] rnds;
	
	void Start () 
	{
		ag = GetComponent<Agent>();
	}

	void Update () 
	{
		if(ag.model != null && rnds == null)
		{
			// Renderers are collected once, after the agent's model exists.
			rnds = GetComponentsInChildren<Renderer>();
		}
		
		if(ag != null && rnds != null && rnds.Length != 0)
		{
			if(ag.health <= 0)
			{
				// The first renderer's state stands for all of them.
				if(rnds[0].enabled)
				{
					for(int i = 0;i<rnds.Length;i++)
					{
						rnds[i].enabled = false;
					}
				}
			}else{
				if(!rnds[0].enabled)
				{
					for(int i = 0;i<rnds.Length;i++)
					{
						rnds[i].enabled = true;
					}
				}
			}
		}
	}
}
