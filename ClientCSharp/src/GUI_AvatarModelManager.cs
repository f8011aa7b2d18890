/*
 * Loads avatar models from asset bundles into GUI holder transforms and dresses them from an
 * equipment list. A public LoadAvatarModel call starts the DownloadModel coroutine, which picks
 * the bundle and skin material from the character and outfit pieces and shows an appear effect
 * while downloading. It then sets up animations and any wing, moves the model into the holder
 * through SetModel, waits for the weapon through DownloadAccessory, adds set effects through
 * LoadAccessoryEffect and finally runs the caller's callback. The set helpers share one rule: the
 * set id of an item is the hundreds-and-tens pair of its item ID.
 */
using SPlayerEquipmentPart = EEquipmentSlot;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// This class manages everything related to the avatar models.
/// It keeps track of the animations of the avatars, controls the 
/// loading of the prefabs and abstracts the whole process for 
/// rest of the program.
/// </summary>
public class GUI_AvatarModelManager : MonoBehaviour {
// Name of the animation dictionaries and their indices.

  /// <summary>
  /// List of names for each avatar's animation dictionary
  /// </summary>
  [SerializeField]
  List<IdLink> m_AvatarAnimations;
  
  /// <summary>
  /// Avatar loading desaturated shader
  /// </summary>
  [SerializeField]
  Material m_DesaturatedMat;
  
  /// <summary>
  /// Animation played when a player wins and has no previous
  /// win animation defined.
  /// </summary>
  [SerializeField]
  AnimationClip m_GenericWinAnimation;
  
  /// <summary>
  /// Animation played when a player loses and has no previous
  /// loss animation defined.
  /// </summary>
  [SerializeField]
  AnimationClip m_GenericLoseAnimation;

// -------------------------------------------------------------------

  /// <summary>
  /// Current display avatar
  /// </summary>
  GameObject m_CurrentDisplayAvatar;

  /// <summary>
  /// Temporary object to hold the result screen models
  /// </summary>
  GameObject m_TemporaryHeadObject;

  /// <summary>
  /// The player list in the profile and stage menu.
  /// </summary>
  List<string> m_AvatarNamesList = new List<string>() {
      "CH_MA_FatherDeath", "CH_MA_CrossDresser", "CH_MA_FairyGodMum", "CH_MA_PiedPiper",
      "CH_PH_MasterThief", "CH_PH_MasterAssassin", "CH_PH_Mulan", "CH_PH_Pussboots"
    };

  // Properties
  /// <summary>
  /// Gets or sets the avatar names list.
  /// </summary>
  /// <value>The avatar names.</value>
  public List<string> AvatarNames {
    // Holds avatar prefab names, and a name's index in this list selects its entry in
    // m_AvatarAnimations when a model is loaded.
    get { return m_AvatarNamesList;}
    private set { m_AvatarNamesList = value;}
  }
  
  /// <summary>
  /// Gets or sets the animation used for win.
  /// </summary>
  /// <value>The generic win.</value>
  public AnimationClip GenericWinAnimation {
    get { return m_GenericWinAnimation; }
    private set { m_GenericWinAnimation = value; }
  }
  
  /// <summary>
  /// Gets or sets the animation used for lose.
  /// </summary>
  /// <value>The generic lose.</value>
  public AnimationClip GenericLoseAnimation {
    get { return m_GenericLoseAnimation; }
    private set { m_GenericLoseAnimation = value; }
  }

// -------------------------------------------------------------------
// Singleton Implementation
  private static GUI_AvatarModelManager m_Instance = null;

  /// <summary>
  /// Refers to the first instance that ran Awake, and is null until then.
  /// </summary>
  public static GUI_AvatarModelManager Instance {
    get {return m_Instance;}
  }

  void Awake() {
    // Later instances leave the stored reference unchanged and are not destroyed.
    if (m_Instance == null) {
      m_Instance = this;
    }
  } // End Awake
// Singleton Implementation


  /// <summary>
  /// Loads the avatar model.
  /// </summary>
  /// <param name="name">Name.</param>
  /// <param name="holder">Holder.</param>
  public void LoadAvatarModel(string name, Transform holder) {

    // Loads with no equipment, so no skin, set material, wing, weapon or set effect is applied,
    // and no callback runs.
    StartCoroutine(DownloadModel(name, holder, false, null, null));
  }

  /// <summary>
  /// Loads the avatar model.
  /// </summary>
  /// <param name="name">Name.</param>
  /// <param name="holder">Holder.</param>
  /// <param name="desaturated">If set to <c>true</c> desaturated.</param>
  /// <param name="avatarLoadedFunc">Avatar loaded.</param>
  /// <param name="equiplist">Equiplist.</param>
  public void LoadAvatarModel(string name, Transform holder, bool desaturated, On_AvatarLoadedDelegate avatarLoadedFunc, List<SItemInfo> equiplist)
  {
     // Copies each SItemInfo into the equipment vector that DownloadModel reads; the list is
     // enumerated directly, so it must not be null.
     vectorPlayerSimpleEquipment equips = new vectorPlayerSimpleEquipment();
     foreach (SItemInfo info in equiplist)
    {
        SPlayerSimpleEquipment equip = new SPlayerSimpleEquipment();
        equip.part = info.slot;
        equip.itemID= info.ID;
        equip.itemflag = info.flag;
        equip.itemSkin = 0;
        // Overwrites the zero written just above with the skin ID that MenuObject reports for this
        // item.
        equip.itemSkin = MenuObject.Instance.GetSkinID(info);

        equips.Add(equip);
    }

    StartCoroutine(DownloadModel(name, holder, desaturated, avatarLoadedFunc, equips));
  }

  /// <summary>
  /// Loads the avatar model.
  /// </summary>
  /// <param name="name">Name.</param>
  /// <param name="holder">Holder.</param>
  /// <param name="desaturated">If set to <c>true</c> desaturated.</param>
  /// <param name="avatarLoadedFunc">Avatar loaded.</param>
  /// <param name="equiplist">Equiplist.</param>
  public void LoadAvatarModel(string name, Transform holder, bool desaturated, On_AvatarLoadedDelegate avatarLoadedFunc, vectorPlayerSimpleEquipment equiplist) {

    StartCoroutine(DownloadModel(name, holder, desaturated, avatarLoadedFunc, equiplist));
  }
  
  /// <summary>
  /// Stops the loading avatar model.
  /// </summary>
  public void StopLoadAvatarModel() {
    // Stops every coroutine on this component, so all loads in progress and their weapon downloads
    // end, not just the latest one.
    StopAllCoroutines();
  }
  
  /// <summary>
  /// Loads the accessory item.
  /// </summary>
  /// <param name="itemId">Item identifier.</param>
  /// <param name="desaturated">If set to <c>true</c> desaturated.</param>
  /// <param name="avatar">Avatar.</param>
  public void LoadAccessory(int itemId, bool desaturated, GameObject avatar) {
    StartCoroutine(DownloadAccessory(itemId, desaturated, avatar, 0));
  }
  
  /// <summary>
  /// Returns false only for a null list. Otherwise it fills the three IDs and returns true, leaving
  /// WingID and AvatarID at 0 when those slots are missing.
  /// </summary>
  public bool GetEquipInfo(vectorPlayerSimpleEquipment equiplist, ref int setID, ref int WingID, ref int AvatarID) {
    if (equiplist == null) {
      return false;
    }

    int setCounter = 0;
    int setID2 = -1;
    AvatarID = 0;
    WingID = 0;
    foreach (SPlayerSimpleEquipment equip in equiplist) {
      switch (equip.part) {
        case SPlayerEquipmentPart.Character:
          // Keeps only the last digit of the character item ID, so 10027 gives an AvatarID of 7.
          AvatarID = equip.itemID % 10;
          break;
        case SPlayerEquipmentPart.Wing:
          WingID = equip.itemID;
          break;
        case SPlayerEquipmentPart.Head: // check normal outfit sets
        case SPlayerEquipmentPart.Upper:
        case SPlayerEquipmentPart.Lower:
        case SPlayerEquipmentPart.Shoe:
          setCounter++;
          if (setID2 == -1) { // no set found yet
            // For example, itemID 51203 gives 512 % 100 = 12.
            setID2 = equip.itemID / 100 % 100;
          }
          else if (setID2 != (equip.itemID / 100 % 100) ) { // set doesn't match
            // A mismatch clears both the set and the count, so later pieces start a new run. Head
            // 12, Upper 12, Lower 7 and then Shoe 12 end with a count of 1 and a setID of -1.
            setID2 = -1;
            setCounter = 0;
          }
          break;
      }
    }

    // A set counts only when exactly four outfit pieces all agree with no reset between them.
    if (setCounter != 4) {
      setID = -1;
    }
    else {
      setID = setID2;
    }
    return true;
  }
  
  /// <summary>
  /// Returns the last three digits of the first Character item, so 10027 gives 27; 0 means no skin,
  /// either because the list is null or because no Character slot is present.
  /// </summary>
  public int GetCharacterSkinType(vectorPlayerSimpleEquipment equiplist) {
      if (equiplist == null) {
          return 0;
      }
      
      foreach (SPlayerSimpleEquipment equip in equiplist) {
          if (equip.part == SPlayerEquipmentPart.Character) {
              return equip.itemID % 1000;
          }
      }
      
      return 0;
  }
  
  /// <summary>
  /// Returns the full item ID of the first Wing item, or 0 when there is none.
  /// </summary>
  public int GetWingID(vectorPlayerSimpleEquipment equiplist) {
      if (equiplist == null) {
          return 0;
      }          
      foreach (SPlayerSimpleEquipment equip in equiplist) {
          if (equip.part == SPlayerEquipmentPart.Wing) {
              return equip.itemID;
          }
      }
      
      return 0;
  }
  
  /// <summary>
  /// Returns a set ID only when exactly four slots in the enum range Head..Shoe share the same
  /// middle digits. For example, 51203, 51210, 51220 and 51230 give 12. The first mismatch stops
  /// the scan and returns -1.
  /// </summary>
  public int CalculateSetID(vectorPlayerSimpleEquipment equiplist) {
  int setCounter = 0;
    int setID = -1;

     // null will be sent if not owned
    if (equiplist == null) {
      return -1;
    }

    foreach (SPlayerSimpleEquipment equip in equiplist) {
      if (equip.part >= SPlayerEquipmentPart.Head &&
        equip.part <= SPlayerEquipmentPart.Shoe) {
        setCounter++;
        if (setID == -1) { // no set found yet
          setID = equip.itemID / 100 % 100;
        }
        else if (setID != (equip.itemID / 100 % 100) ) { // set doesn't match
          setID = -1;
          break;
        }
      }
    }
    if (setCounter != 4) {
      setID = -1;
    }

    return setID;
  }

  /// <summary>
  /// Applies the same rule as the vector overload, reading slot and ID from SItemInfo instead.
  /// </summary>
  public int CalculateSetID(List<SItemInfo> equiplist)
  {
      int setCounter = 0;
      int setID = -1;

      // null will be sent if not owned
      if (equiplist == null)
      {
          return -1;
      }

      foreach (SItemInfo equip in equiplist)
      {
          if (equip.slot >= SPlayerEquipmentPart.Head &&
            equip.slot <= SPlayerEquipmentPart.Shoe)
          {
              setCounter++;
              if (setID == -1)
              { // no set found yet
                  setID = equip.ID / 100 % 100;
              }
              else if (setID != (equip.ID / 100 % 100))
              { // set doesn't match
                  setID = -1;
                  break;
              }
          }
      }
      if (setCounter != 4)
      {
          setID = -1;
      }

      return setID;
  }
  
  /// <summary>
  /// Downloads the model.
  /// </summary>
  /// <returns>The model.</returns>
  /// <param name="name">Name.</param>
  /// <param name="holder">Holder.</param>
  /// <param name="desaturated">If set to <c>true</c> desaturated.</param>
  /// <param name="avatarLoadedFunc">Avatar loaded.</param>
  /// <param name="equiplist">Equiplist.</param>
  IEnumerator DownloadModel(string name, Transform holder, bool desaturated, On_AvatarLoadedDelegate avatarLoadedFunc, vectorPlayerSimpleEquipment equiplist) {
    int wingType = 0;
    int avatarSkinType = 0;
    int setID = -1;
    string DownloadName = name;
    
    avatarSkinType = GetCharacterSkinType(equiplist);
    
    // A skin type from 1 to MaskDatas.Length replaces the bundle name with the skin's entry at
    // index type minus one.
    if (avatarSkinType > 0 && avatarSkinType <= GamePerfabTable.Instance.MaskDatas.Length) {
        DownloadName = GamePerfabTable.Instance.MaskDatas[avatarSkinType - 1].CharacterBundleName;
        // Only skin types 27 through 98 take their set ID from the skin's param0, which picks a
        // skin material further down.
        if (avatarSkinType >= 27 && avatarSkinType < 99) {
            setID = GamePerfabTable.Instance.MaskDatas[avatarSkinType - 1].param0;
        }
    } else if (avatarSkinType == 0) {
        // With no character skin, a full matching outfit picks the skin material. Sets 10 and 11
        // instead load a bundle variant with a suffix, and clearing setID skips the material swap.
        setID = CalculateSetID(equiplist);
        if (setID == 10) {
            DownloadName += "_DEpic01";
            setID = -1;
        } else if (setID == 11) {
            DownloadName += "_LEpic01";
            setID = -1;
        }
    }
    
    LogManager.Log_Info("DownloadModel Name: " + DownloadName);
    
    LogManager.Log_Info(DownloadName + ".assetBundles");

    Transform appearPrefab = GamePerfabTable.Instance.bundle_appear_VFX;
    // Places the appear effect 0.9 units above the holder, scaled by the holder's x scale, so it
    // shows while the bundle downloads.
    Transform appearVFX = Instantiate(appearPrefab , holder.position + Vector3.up * 0.9f * holder.localScale.x, Quaternion.identity) as Transform;
    
    appearVFX.parent = holder;
    appearVFX.GetChild(0).gameObject.layer = LayerMask.NameToLayer("GUI");
    
    ParticleSystem particle = appearVFX.GetChild(0).particleSystem;
    particle.startSize = particle.startSize * holder.localScale.x;
    
    WWW www = BundleManager.GetInstance().GetWWW(DownloadName + ".assetBundles");
    
    yield return www;
    
    // The effect is destroyed once the download finishes, even when the download failed.
    if (appearVFX) {
      Destroy(appearVFX.gameObject);
    }
    
    if (holder == null || www.error != null) {
      yield break;
    }
      // Spawns the model far from the view (z = 5000) so it stays out of sight until SetModel
      // moves it into place.
      GameObject brandAvatar = (GameObject) Instantiate(
      www.assetBundle.Load(DownloadName, typeof(GameObject)),
      new Vector3(0,0,5000),
      Quaternion.identity
    );

    if (avatarSkinType > 0 && avatarSkinType <= GamePerfabTable.Instance.MaskDatas.Length && GamePerfabTable.Instance.MaskDatas[avatarSkinType - 1].haveColor) {
        // Tints the second material of the first renderer found with the skin's color.
        brandAvatar.GetComponentInChildren<Renderer>().materials[1].color = GamePerfabTable.Instance.MaskDatas[avatarSkinType - 1].colors;
    }
    
    // Uses the requested name, not the bundle name, because the animation lookup below matches on
    // this name.
    brandAvatar.name = name;
    brandAvatar.transform.parent = transform;
    
    Material tex = null;
    if (setID != -1) {
      LogManager.Log_Debug("setID=" + setID.ToString());
      // Loads the set material from the same bundle, named after the bundle plus the skin name at
      // index setID minus one.
      tex = www.assetBundle.Load (
        DownloadName + "_" + GamePerfabTable.Instance.CharacterSkinName[setID - 1],
        typeof(Material)
      ) as Material;
      if (tex == null) {
        LogManager.Log_Error("load fail: " + DownloadName + "_" + GamePerfabTable.Instance.CharacterSkinName[setID-1]);
      }
    }


    // Preload accessory to attach between bundles
    int itemId = -1;
    int skinID = 0;
    if (equiplist != null) {
      // Reads the weapon's item and skin IDs and the wing type from the last two digits of the
      // wing item; if a slot appears more than once, the last entry wins.
      foreach (SPlayerSimpleEquipment item in equiplist) {
        if (item.part == SPlayerEquipmentPart.Weapon) {
          itemId = item.itemID;
          skinID = item.itemSkin;
        } else if (item.part == SPlayerEquipmentPart.Wing) {
          wingType = item.itemID % 100;
        }
      }
    }
    
    Renderer[] rds = brandAvatar.GetComponentsInChildren<Renderer>();
    foreach (Renderer rd in rds) {
      rd.gameObject.layer = LayerMask.NameToLayer("GUI");
      
      // The set material is applied before desaturation, so desaturated skinned meshes keep the
      // set material's main texture.
      if (tex != null) {
        rd.material = tex;
      }
      
      if (desaturated && rd is SkinnedMeshRenderer) {
        Texture oldT = rd.material.GetTexture("_MainTex");
        rd.material = m_DesaturatedMat;
        rd.material.SetTexture("_MainTex", oldT);
      }
    }
    
    GUI_AvatarAnimator anim = (GUI_AvatarAnimator)brandAvatar.AddComponent(typeof(GUI_AvatarAnimator));
    int pos = 0;
    // Names missing from m_AvatarNamesList fall back to index 0.
    for (int i = 0; i < m_AvatarNamesList.Count; i++) {
        if (m_AvatarNamesList[i] == name) {
            pos = i;
            break;
        }
    }
    GUI_AvatarAnimations ani = null;
    foreach (IdLink id in m_AvatarAnimations) {
        if (id.Id == pos) {
            ani = id.gameObject.GetComponent<GUI_AvatarAnimations>();
            break;
        }
    }
    
    // Only a positive weapon item ID is looked up. The bullet type then chooses the animation
    // group: 2 uses the cannon group, 1 uses the skull group, and any other value uses the default
    // group.
    int weaponType = itemId > 0 ? ItemManager.Instance.WeaponItems[itemId].Bullet : -1;
    
    if (weaponType == 2) {
        // With a wing equipped, both the idle and the event animations use the flying idle set.
        anim.Init(wingType != 0 ? ani.FlyCannonIdleAnimations : ani.CannonIdleAnimations,
                  wingType != 0 ? ani.FlyCannonIdleAnimations : ani.CannonEventAnimations,
                  ani.ActionAnimations,
                  ani.WinAnimations,
                  ani.LoseAnimations,
                  true);
    } else if (weaponType == 1) {
        anim.Init(wingType != 0 ? ani.FlySkullIdleAnimations : ani.SkullIdleAnimations,
                  wingType != 0 ? ani.FlySkullIdleAnimations : ani.EventAnimations,
                  ani.ActionAnimations,
                  ani.WinAnimations,
                  ani.LoseAnimations,
                  wingType != 0 ? true : false);
    } else {
        anim.Init(wingType != 0 ? ani.FlyIdleAnimations : ani.IdleAnimations,
                  wingType != 0 ? ani.FlyIdleAnimations : ani.EventAnimations,
                  ani.ActionAnimations,
                  ani.WinAnimations,
                  ani.LoseAnimations,
                  wingType != 0 ? true : false);
    }

    // This component must exist before wings and weapons are added, because DownloadAccessory
    // finds it with GetComponentInChildren.
    GUI_AvatarAccesories acc = (GUI_AvatarAccesories)brandAvatar.AddComponent(typeof(GUI_AvatarAccesories));
    
    if (wingType > 0) {
      // The wing prefab and its optional effect are indexed by wingType minus one, taken from the
      // wing's last two digits.
      Transform wing = Instantiate(GamePerfabTable.Instance.Wings[wingType - 1]) as Transform;
      wing.animation.wrapMode = WrapMode.Loop;
      wing.GetComponentInChildren<Renderer>().gameObject.layer = LayerMask.NameToLayer("GUI");
      
      if (GamePerfabTable.Instance.WingEffect[wingType - 1] != null) {
        Transform wingEffect = (Transform)Instantiate(GamePerfabTable.Instance.WingEffect[wingType - 1]);
        Renderer[] rends = wingEffect.GetComponentsInChildren<Renderer>();
        foreach (Renderer rd in rends) {
          rd.gameObject.layer = LayerMask.NameToLayer("GUI");
        }
        
        wingEffect.parent = wing;
        ScaleParticle sp = wingEffect.gameObject.AddComponent<ScaleParticle>();
        sp.Scale = holder.lossyScale.x * 0.8f;
        wingEffect.localPosition = -Vector3.forward * 0.5f;
        wingEffect.localRotation = Quaternion.identity;
      }
      
      acc.AddAccessory(AccessoryType.WING, wing);
    }
    
    // Puts the model at the container's origin so that SetModel can place the container on the
    // holder and hand the model over.
    brandAvatar.transform.position = Vector3.zero;
    GameObject container = new GameObject("Container");
    container.transform.parent = transform;
    brandAvatar.transform.parent = container.transform;
    SetModel(container, holder);
    
    if (itemId >= 0) {
      // Waits for the weapon to finish loading, so the set effects and the callback run only after
      // it is attached.
      yield return StartCoroutine(DownloadAccessory(itemId, desaturated, brandAvatar, skinID));
      LogManager.Log_Info("Downloaded accessory. ID: " + itemId);
    } else {
      yield return null;
    }
    
    if (holder == null) {
      yield break;
    }
    
    LoadAccessoryEffect(desaturated, holder, equiplist);
    
    if (avatarLoadedFunc != null) {
      // The callback receives the holder's GameObject, which by now has the model as a child.
      avatarLoadedFunc(holder.gameObject);
    }
    
  } // End Download  

  /// <summary>
  /// Downloads the accessory.
  /// </summary>
  /// <returns>The accessory.</returns>
  /// <param name="itemId">Item to download.</param>
  /// <param name="desaturated">If set to <c>true</c> desaturate the accessories.</param>
  /// <param name="avatar">Avatar to attach accessory</param>
  IEnumerator DownloadAccessory(int itemId, bool desaturated, GameObject avatar, int skinID) {
    if (itemId >= 0) {
      ItemData data;
      if (ItemManager.Instance.Items.TryGetValue(itemId, out data)) {        
        string _BundleName = data.BundleName;
        // For a skinned weapon, the bundle data key is the item ID rounded down to its hundred
        // plus one, so item 3407 reads entry 3401 and takes BundleNames[skinID - 1].
        if (skinID > 0) {
            _BundleName = DataManager.Instance.WpSpecBundleData[itemId - itemId % 100 + 1].BundleNames[skinID - 1];
        } 
        LogManager.Log_Info("Accessory: " + _BundleName);
        WWW www = BundleManager.GetInstance().GetWWW(_BundleName + ".assetBundles");
        
        yield return www;
        
        if (avatar == null || www.error != null) {
          yield break;
        }
        
        GameObject mesh = Instantiate(
          www.assetBundle.Load(_BundleName, typeof(GameObject)),
          transform.position, transform.rotation
        ) as GameObject;
        
        mesh.name = "Item" + itemId.ToString();
        
        Renderer[] rds = mesh.GetComponentsInChildren<Renderer>();
        foreach (Renderer rd in rds) {
          rd.gameObject.layer = LayerMask.NameToLayer("GUI");
        }
        
        string bundlename = _BundleName + "_VFX";
        // An aura effect is optional; it loads only when the bundle has an object named after the
        // bundle with _VFX added.
        GameObject prefab = www.assetBundle.Load(bundlename, typeof(GameObject)) as GameObject;
        if (prefab != null) {
          GameObject vfx = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
          vfx.name = "aura";

          vfx.transform.parent = mesh.transform;
          vfx.transform.localScale = Vector3.one;
          vfx.transform.localPosition = prefab.transform.localPosition;
          vfx.transform.localRotation = prefab.transform.localRotation;
          
          foreach (Transform pe in vfx.transform) {
            pe.gameObject.layer = LayerMask.NameToLayer("GUI");
            ParticleEmitter pemi = pe.gameObject.GetComponent<ParticleEmitter>();
            if (pemi) {
              // Local-space particles follow the weapon as it moves with the avatar.
              pemi.useWorldSpace = false;
            }
          }
          
          ScaleParticle sp = vfx.AddComponent<ScaleParticle>();
          sp.Scale = avatar.transform.lossyScale.x;
        }
        
        if (desaturated) {
          // Only the first renderer found on the weapon is desaturated.
          Renderer MeshRenderer = mesh.GetComponentInChildren<Renderer>();
          Texture oldT = MeshRenderer.material.GetTexture("_MainTex");
          MeshRenderer.material = m_DesaturatedMat;
          MeshRenderer.material.SetTexture("_MainTex", oldT);
        }
        
        if (avatar != null) {
          GUI_AvatarAccesories acc = avatar.GetComponentInChildren<GUI_AvatarAccesories>();
          acc.AddAccessory(AccessoryType.WEAPON1, mesh.transform);
          
          if (mesh.animation != null) {
            mesh.animation.wrapMode = WrapMode.Loop;
            mesh.animation.Play();
          }
        } else {
          LogManager.Log_Error("avatar null");
          
          // The downloaded weapon is removed when it has no avatar to attach to.
          Destroy(mesh);
        }
      } else {
        LogManager.Log_Error("Could not be found, itemId: " + itemId);
      }
    }
  }
  
  /// <summary>
  /// Loads the accessory effect.
  /// </summary>
  void LoadAccessoryEffect(bool desaturated, Transform avatar, vectorPlayerSimpleEquipment equiplist) {

    if (equiplist == null) {
      return;
    }

    int setCounter1 = 0;
    int setCounter2 = 0;
    int setID1 = -1;
    int setID2 = -1;

    // Counts displayed outfit pieces, those with the FLAG_DISPLAY bit set, for up to two distinct
    // set IDs. Pieces from a third set are ignored, and undisplayed pieces do not count.
    foreach (SPlayerSimpleEquipment equip in equiplist) {
      if (equip.part >= SPlayerEquipmentPart.Head &&
          equip.part <= SPlayerEquipmentPart.Shoe) {

        if ( (equip.itemflag & (int)ItemFlag.FLAG_DISPLAY) == 0) {
          continue;
        }

        int tempSetId = equip.itemID / 100 % 100;
        if (setID1 == -1) {
          setID1 = tempSetId;
          setCounter1 = 1;
        } else if (tempSetId == setID1) {
          setCounter1++;
        } else if (setID2 == -1) {
          setID2 = equip.itemID / 100 % 100;
          setCounter2 = 1;
        } else if (tempSetId == setID2) {
          setCounter2++;
        }
      }
    }


    // A set earns its effect with at least two displayed pieces. The effect prefab is indexed by
    // set ID minus one.
    if (setID1 != -1 && setCounter1 >= 2) {
      Transform accEffect = Instantiate(GamePerfabTable.Instance.AccessoryEffect[setID1 - 1],
                                        Vector3.zero, Quaternion.identity) as Transform;
      accEffect.name = "accessoryeffect";
      accEffect.position = avatar.position;
      accEffect.localPosition -= Vector3.forward * 2;
      accEffect.parent = avatar;
      accEffect.localScale = Vector3.one;
      // Emission grows with the piece count: 2 pieces give 2/8 = 0.25, 3 give 3/6 = 0.5 and 4 give
      // 4/4 = 1.
      float mul = (float)setCounter1 / (12f - 2f * setCounter1);
      ScaleParticle sp = accEffect.gameObject.AddComponent<ScaleParticle>();
      sp.Scale = avatar.lossyScale.x;
      foreach (Transform child in accEffect) {
        child.particleEmitter.minEmission *= mul;
        child.particleEmitter.maxEmission *= mul;
        child.particleEmitter.useWorldSpace = false;
        // Moves the particles onto the UI manager's layer so the GUI camera that draws the avatar
        // also draws them.
        child.gameObject.layer = UIManager.instance.gameObject.layer;
      }
    }

    // Builds the second set's effect the same way, using its own piece count.
    if (setID2 != -1 && setCounter2 >= 2) {
      Transform accEffect = Instantiate(GamePerfabTable.Instance.AccessoryEffect[setID2 - 1],
                                        Vector3.zero, Quaternion.identity) as Transform;
      accEffect.name = "accessoryeffect";
      float mul = (float)setCounter2 / (12f - 2f * setCounter2);
      ScaleParticle sp = accEffect.gameObject.AddComponent<ScaleParticle>();
      sp.Scale = avatar.lossyScale.x;
      foreach (Transform child in accEffect) {
        child.particleEmitter.minEmission *= mul;
        child.particleEmitter.maxEmission *= mul;
        child.particleEmitter.useWorldSpace = false;
        child.gameObject.layer = UIManager.instance.gameObject.layer;
      }
      accEffect.position = avatar.position;
      accEffect.localPosition -= Vector3.forward * 2;
      accEffect.parent = avatar;
    }
  }
  
  /// <summary>
  /// Sets the model prefab.
  /// </summary>
  /// <param name="avatar">Avatar.</param>
  /// <param name="holder">Holder.</param>
  void SetModel(GameObject avatar, Transform holder) {
    // Copies the holder's position, scale and rotation onto the container and destroys the
    // holder's existing children, which include any previous avatar. It then moves the container's
    // first child into the holder.
    if (holder) {
      avatar.transform.position = holder.position;
      avatar.transform.localScale = holder.localScale;
      avatar.transform.localRotation = holder.localRotation;
      
      foreach (Transform t in holder) {
        Destroy(t.gameObject);
      }
      avatar.transform.GetChild(0).parent = holder;
    }
    
    // The container is destroyed in every case, and with a missing holder the model inside it goes
    // too.
    Destroy(avatar);
  }
}
