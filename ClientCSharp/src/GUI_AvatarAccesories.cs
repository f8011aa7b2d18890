/*
 * Attaches weapon and wing objects to fixed bones of this avatar's rig, one of each kind at a
 * time. Adding a kind destroys the object held before, and removing a kind destroys it and clears
 * both of its references.
 */
using UnityEngine;

public class GUI_AvatarAccesories : MonoBehaviour {

	/// <summary>
	/// Holds the bone the current weapon is parented to; it is set and cleared together with
	/// m_Weapon1.
	/// </summary>
	private Transform m_Weapon1Transform;
	private Transform m_Weapon1;
	private Transform m_WingTransform;
	private Transform m_Wing;
	
	void LateUpdate()
	{
		UpdateAccesoriesTransforms();
	}
	
	public void AddAccessory(AccessoryType type, Transform accessory)
	{
		switch(type)
		{
		case AccessoryType.WEAPON1:
			if ( m_Weapon1 != null )
			{
				Destroy(m_Weapon1.gameObject);
			}
			// The weapon copies the rotation and position of the right hand's prop bone and then
			// gets unit local scale; the rig must contain this path.
			Transform temp = transform.Find( "Root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 Prop1" );
			m_Weapon1 = accessory;
			m_Weapon1.rotation = temp.rotation;
			m_Weapon1.position = temp.position;
			m_Weapon1.parent = temp;
			m_Weapon1.localScale = Vector3.one;
			m_Weapon1Transform = temp;
			break;
		case AccessoryType.WING:
			if ( m_Wing != null )
			{
				Destroy(m_Wing.gameObject);
			}
			// The wing copies only the spine bone's position and keeps its own rotation.
			Transform temp2 = transform.Find( "Root/Bip001/Bip001 Pelvis/Bip001 Spine" );
			m_Wing = accessory;
			m_Wing.position = temp2.position;
			m_Wing.parent = temp2;
			m_WingTransform = temp2;
			break;
		default:
			LogManager.Log_Error("Case Unhandled!");
			break;
		}
	}
	
	public void RemoveAccessory(AccessoryType type)
	{
		switch(type)
		{
		case AccessoryType.WEAPON1:
			if ( m_Weapon1 != null )
			{
				Destroy(m_Weapon1.gameObject);
			}
			m_Weapon1 = null;
			m_Weapon1Transform = null;
			break;
		case AccessoryType.WING:
			if ( m_Wing != null )
			{
				Destroy(m_Wing.gameObject);
			}
			m_Wing = null;
			m_WingTransform = null;
			break;
		default:
			LogManager.Log_Error("Case Unhandled!");
			break;
		}		
	}

	private void UpdateAccesoriesTransforms()
	{
	}
}
