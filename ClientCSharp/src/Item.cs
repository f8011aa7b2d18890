/*
 * Item settings: category, id, UI prefab and general float, int and prefab parameters.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	public enum typeClass{
		TYPE_ASSISTANT = 0,
		TYPE_ATTACK
	}
	
	public typeClass 		type;
	public int 				id;
	public Transform 		UIperfab;
	
	public float			FLOAT_PARAM0;
	public float			FLOAT_PARAM1;
	public int				INT_PARAM0;
	public int				INT_PARAM1;
	public Transform		PERFAB_PARAM0;
	public Transform		PERFAB_PARAM1;
}
