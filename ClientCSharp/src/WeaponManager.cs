/*
 * Builds weapon objects from item data, parents them under this agent hidden, and lets one of them
 * be shown at a time. AddWeapon or AddTutorialWeapon instantiates a prefab, copies item data and
 * the owner into its WeaponBase, and appends it to EquipWeapons, whose order fixes the indices
 * SelectWeapon accepts. SelectWeapon hides the shown weapon and shows the chosen one, and Update
 * keeps the current weapon on the owner's weaponPort while it is idle. Weapons copy owner when
 * added, so adding them before Start runs gives them whatever owner holds then.
 */
using UnityEngine;
using System.Collections;

public class WeaponManager : MonoBehaviour
{
    [HideInInspector]
    public Agent owner;

    private WeaponBase curWeapon;
    private WeaponBase lastWeapon;
    [HideInInspector]
    public int CurrentWeaponIndex;

    public ArrayList EquipWeapons = new ArrayList ();

    // Use this for initialization
    void Start ()
    {
        owner = GetComponent<Agent> ();
    }

    public void AddTutorialWeapon (int type)
    {
        // The item id is 209701 plus 100 per type, so type 2 reads item 209901.
        GameObject go = Instantiate (GamePerfabTable.Instance.TutorialPrefabs [type]) as GameObject;
        WeaponBase wb = go.GetComponent<WeaponBase> ();
        wb.owner = owner;
        wb.WeaponData = ItemManager.Instance.WeaponItems [209701 + type*100];
        wb.BudleName = ItemManager.Instance.Items [209701 + type*100].BundleName;
        wb.BulletSpeed = wb.WeaponData.Speed;
        wb.Duration = wb.WeaponData.BulletTime;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // Weapons stay hidden until SelectWeapon activates them.
        go.SetActiveRecursively (false);
        EquipWeapons.Add (wb);
    }

    public WeaponBase AddWeapon (int weapon_item_id)
    {
        int bullets = 0;
        bullets = ItemManager.Instance.WeaponItems [weapon_item_id].Bullet;
        string budleName = ItemManager.Instance.Items [weapon_item_id].BundleName;
        string weaponName = ItemManager.Instance.Items [weapon_item_id].Name;
		int weaponBaseID = ItemManager.Instance.WeaponItems[weapon_item_id].BaseLevel;
		
		GameObject weaponMaster = null;
		// The first prefab in WeaponTable whose ItemBaseID list holds the item's BaseLevel is
		// used.
		foreach(GameObject prefab in GamePerfabTable.Instance.WeaponTable){
			if(prefab.GetComponent<WeaponBase>().ItemBaseID.Contains(weaponBaseID)){
				weaponMaster = prefab;
				break;
			}
		}
		
        // With no matching prefab, nothing is added and callers get null.
        if (weaponMaster == null) {
            Debug.LogError ("Can't find: " + weaponName + " prefab");
            return null;
        }

        GameObject go = Instantiate (weaponMaster) as GameObject;

        WeaponBase wb = go.GetComponent<WeaponBase> ();
        wb.owner = owner;
        wb.WeaponData = ItemManager.Instance.WeaponItems [weapon_item_id];
        wb.BudleName = ItemManager.Instance.Items [weapon_item_id].BundleName;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActiveRecursively (false);
        EquipWeapons.Add (wb);

        return wb;
    }

    public void SelectWeapon (int weapon_index)
    {
        // An out-of-range index changes nothing, including CurrentWeaponIndex.
        if (weapon_index < 0 || weapon_index >= EquipWeapons.Count)
            return;

        CurrentWeaponIndex = weapon_index;

        WeaponBase wb = (WeaponBase)EquipWeapons [weapon_index];    
        if (curWeapon) {
            curWeapon.gameObject.SetActiveRecursively (false);
        }
        wb.gameObject.SetActiveRecursively (true);
        // Reselecting the same index hides then reshows that weapon and sets lastWeapon to it as
        // well.
        lastWeapon = curWeapon;
        curWeapon = wb;
        curWeapon.SetAnimation ();
    }

    public WeaponBase GetCurrentWeapon ()
    {
        return curWeapon;
    }

    public WeaponBase GetOtherWeapon ()
    {
        WeaponBase otherWb = null;
        // An empty list also ends as null, because the loop never runs.
        if (EquipWeapons.Count == 1)
            return otherWb;

        // Returns the first entry that is not curWeapon, so with no weapon selected it returns
        // entry 0.
        foreach (object w in EquipWeapons) {
            otherWb = (WeaponBase)w;
            if (otherWb != curWeapon) {
                break;
            }
        }
        return otherWb;
    }

    void Update ()
    {
        // Weapons in any non-idle state are not snapped here, so their own code can move them.
        if (curWeapon && curWeapon.GetWeaponState () == WeaponBase.eWeaponState.Idle && owner) {
            Transform weaponPort = owner.weaponPort;
            if (weaponPort) {
                curWeapon.transform.position = weaponPort.position;
                curWeapon.transform.rotation = weaponPort.rotation;
            }
        }
    }
}
