/*
 * Runs one weapon from asset loading to bullet spawn. Start picks the asset bundles for the weapon
 * model, its effect and the bullet mesh, and loads them in coroutines. On the client, Fire and
 * ShootClient stop the turn timer and, in net mode, send charge and shot requests. ShootServer
 * takes a position and velocity and chooses the frog, bat or standard path. ShootStart spawns
 * bullets inactive, waits for the shoot animation and then switches them on. ShootBullet builds
 * every bullet, and all paths share state on MainGame.Instance: the bullet and target lists,
 * terrains, wind, turn timer and camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponBase : MonoBehaviour
{
    /// <summary>
    /// Idle is the only named state here, and 0 is also the value weaponState holds until something
    /// assigns it.
    /// </summary>
    public static class eWeaponState { public const int Idle = 0; }
    /// <summary>
    /// Each weapon has a list of item base ids.
    /// </summary>
    public List<int> ItemBaseID;
    public GameObject BulletPerfab;
    public WeaponItemData WeaponData;
    /// <summary>
    /// Filled at runtime by DownloadModel or DownloadBulletModel, so it stays null until one of
    /// those coroutines finishes.
    /// </summary>
    [HideInInspector] public GameObject BulletMeshPerfab;
    [HideInInspector] public Agent owner;
    [HideInInspector] public int Damage = 1;
    public float Rate = 1f;
    public float MaxPower = 5f;
    /// <summary>
    /// Set by ShootClient to the time the weapon may fire again, which is Rate seconds after the
    /// shot.
    /// </summary>
    protected float nextTime;
    [HideInInspector] public bool Ready;
    [HideInInspector] public float BulletSpeed = 10f;
    /// <summary>
    /// Name of the weapon's asset bundle. An empty value skips the model download, and Start swaps
    /// in a skin bundle when WeaponSkin is nonzero.
    /// </summary>
    [HideInInspector] public string BudleName = String.Empty;
    [HideInInspector] public int TypeID;
    [HideInInspector] public float Power = 1f;
    [HideInInspector] public float Duration = 3f;
    protected int weaponState;
    public string ChargingAnim = String.Empty;
    public string AttackAnim = String.Empty;
    public string IdleAnim = String.Empty;
    public string WalkAnim = String.Empty;
    public string FallAnim = String.Empty;
    public string LandAnim = String.Empty;
    public string DamageAnim = String.Empty;
    public string DeathAnim = String.Empty;
    public string VictorAnim = String.Empty;
    public string LowHealthAnim = String.Empty;
    public string DodgeAnim = String.Empty;
    public string FlyIdleAnim = String.Empty;
    public string FlyMoveAnim = String.Empty;
    public string IdleAnim2 = String.Empty;
    protected SoundSet sound;
    protected AudioSource chargeAudio;
    [HideInInspector] public AudioSource loopSound;
    /// <summary>
    /// 0 keeps the default bundle. Any other value is a 1-based index into the skin bundle names
    /// that Start looks up.
    /// </summary>
    [HideInInspector] public int WeaponSkin;
    public int GetWeaponState()
    {
        return this.weaponState;
    }
    /// <summary>
    /// Loads "&lt;BudleName&gt;.assetBundles" and places the weapon model under this object. If the
    /// bullet prefab is flagged useWeaponBundle, the same asset also becomes the bullet mesh, which
    /// is why Start skips the separate bullet download in that case.
    /// </summary>
    protected virtual IEnumerator DownloadModel()
    {
        if (this.BudleName == String.Empty)
        {
            yield break;
        }
        WWW www = BundleManager.GetInstance().GetWWW(this.BudleName + ".assetBundles");
        yield return www;
        if (www == null)
        {
            yield break;
        }
        if (this.BulletPerfab.GetComponent<Bullet>().useWeaponBundle)
        {
            this.BulletMeshPerfab = www.assetBundle.Load(this.BudleName, typeof(GameObject)) as GameObject;
        }
        // The model is spawned at this object's world pose and then parented. The local scale is
        // reset to 1 so the model does not take on the parent's scale.
        GameObject mesh = GameObject.Instantiate(www.assetBundle.Load(this.BudleName, typeof(GameObject)),
                                                 transform.position, transform.rotation) as GameObject;

        mesh.name = "model";
        mesh.transform.parent = transform;
        mesh.transform.localScale = Vector3.one;

        // An optional effect asset lives in the same bundle under the name "<BudleName>_VFX". When
        // it is absent, Load returns null and no aura is created.
        string bundlename = this.BudleName + "_VFX";
        GameObject prefab = www.assetBundle.Load(bundlename, typeof(GameObject)) as GameObject;
        if (prefab != null)
        {
            GameObject VFX = GameObject.Instantiate(prefab, transform.position,
                                                 transform.rotation) as GameObject;
            VFX.name = "aura";
            VFX.transform.parent = transform;
            // After parenting, the aura's local pose is copied from the prefab, so its offset from
            // the weapon matches how the prefab was authored.
            VFX.transform.localPosition = prefab.transform.localPosition;
            VFX.transform.localRotation = prefab.transform.localRotation;
        }

        yield return null;
    }
    /// <summary>
    /// Loads only the bullet mesh, from its own bundle named
    /// "&lt;BulletModelName&gt;.assetBundles", into BulletMeshPerfab. An empty name does nothing.
    /// </summary>
    protected virtual IEnumerator DownloadBulletModel(string BulletModelName)
    {
        if (BulletModelName == String.Empty)
        {
            yield break;
        }
        WWW www = BundleManager.GetInstance().GetWWW(BulletModelName + ".assetBundles");
        yield return www;
        if (www == null)
        {
            yield break;
        }
        BulletMeshPerfab = www.assetBundle.Load(BulletModelName, typeof(GameObject)) as GameObject;
        if (BulletMeshPerfab != null)
        {
            LogManager.Log_Debug("Loaded " + BulletModelName);
        }
        yield return null;
    }
    /// <summary>
    /// The bundle name must be settled before the final check, because a skin can replace BudleName
    /// and that decides whether DownloadModel runs at all.
    /// </summary>
    protected virtual void Start()
    {
        this.sound = this.GetComponent<SoundSet>();
        string[] BulletModelName = BulletPerfab.GetComponent<Bullet>().BudleName;
        Bullet bullet = BulletPerfab.GetComponent<Bullet>();
        // Magic frog weapons take their bullet bundle names from the first bullet in the shared
        // table, not from their own bullet prefab.
        if (bullet.ExplosionShapeType == Bullet.BT_TYPE.BT_TYPE_MAGIC_FROG)
        {
            BulletModelName = GamePerfabTable.Instance.BulletTable[0].GetComponent<Bullet>().BudleName;;
        }
        if (WeaponSkin != 0)
        {
            // The skin table key is the weapon id rounded down to its hundred, plus one. For
            // example, Id 1207 gives 1207 - 7 + 1 = 1201, and WeaponSkin 2 then reads
            // BundleNames[1].
            BudleName = DataManager.Instance.WpSpecBundleData[WeaponData.Id - WeaponData.Id % 100 + 1].BundleNames[WeaponSkin - 1];
        }
        // The last two digits of the id pick a bullet model in steps of three. For example, Id
        // 1207 gives (7 - 1) / 3 = 2. With the last two digits at 00, C# truncation gives (0 - 1)
        // / 3 = 0.
        int BulletIndex = (WeaponData.Id % 100 - 1) / 3;
        int BulletEpic = WeaponData.Epic % 10;
        // The last digit of Epic overrides the index: 1 forces index 5 and 2 forces index 4. Any
        // other digit keeps the id-based index.
        if (BulletEpic == 1)
        {
            BulletIndex = 5;
        }
        else if (BulletEpic == 2)
        {
            BulletIndex = 4;
        }
        if (BulletModelName.Length > 0)
        {
            // The index is clamped to the last entry, so a list with 3 names turns a forced index
            // of 5 into 2. An empty list skips the bullet download.
            if (BulletIndex > BulletModelName.Length - 1)
            {
                BulletIndex = BulletModelName.Length - 1;
            }
            if (!bullet.useWeaponBundle)
            {
                StartCoroutine(DownloadBulletModel(BulletModelName[BulletIndex]));
            }
        }
        if (BudleName != String.Empty)
        {
            StartCoroutine(DownloadModel());
        }
    }
    protected virtual void Update()
    {

    }
    /// <summary>
    /// Passes this weapon to the owner's PlatformerPlayerAnimation component so that it switches to
    /// this weapon's animation names.
    /// </summary>
    public virtual void SetAnimation()
    {
        LogManager.Log_Debug("weaponbase::setanime");
        owner.GetComponent<PlatformerPlayerAnimation>().SetCurrentWeaponAnim(this);
    }
    /// <summary>
    /// In this class the coroutine only waits delayTime and does nothing with the target, power or
    /// duration arguments.
    /// </summary>
    public virtual IEnumerator delayShoot(float delayTime,Vector3 targetPos,float _power,float _duration)
    {
        yield return new WaitForSeconds(delayTime);
    }
    /// <summary>
    /// Client side of a shot. It locks the owner, hides the player UI, stops the turn timer and
    /// starts the Rate cooldown. In net mode it sends the aim to the server, which later answers
    /// through ShootServer.
    /// </summary>
    public virtual void ShootClient(Vector3 target, float _power)
    {
        owner.shooted = true;
        if (GameUI.Instance)
        {
            GameUI.Instance.SetPlayerUIVisable(false);
        }
        MainGame.Instance.TimerGo = false;
        nextTime = Time.time + Rate;
        Vector3 _position = owner.GetGunpoint();
        // Play happens in the z = 0 plane, so the gunpoint and the target both drop depth before
        // the direction is worked out.
        _position.z = 0;
        target.z = 0;
        Vector3 dir = (target - _position).normalized;
        Vector3 _vel = dir;
        // Speed is BulletSpeed times _power along a unit direction. With BulletSpeed 10 and _power
        // 3 the velocity length is 30, so lastPower below comes back as 3. If the target sits on
        // the gunpoint, the direction normalizes to zero and lastPower becomes 0.
        _vel *= BulletSpeed * _power;
        _vel.z = 0;
        if (owner is Player)
        {
            Player player = (Player)owner;
            player.lastPower = _vel.magnitude / BulletSpeed;
            player.lastDir = _vel;
            // The player's power and direction are recorded before the position sync is sent.
            player.SyncPositionToServer(true);
        }
        owner.SendMessage("SetControllable", false, SendMessageOptions.DontRequireReceiver);
        MainGame.Instance.multBulletPos.Clear();
        if (chargeAudio) Destroy(chargeAudio.gameObject);

        if (CS_Main.Instance)
        {  // for net mode
            GameUI.Instance.shootedRound ++;
            // The power is sent as a fraction of MaxPower. For example, _power 3 with MaxPower 5
            // is sent as 0.6.
            CS_Main.Instance.g_commModule.SendMessage(
                ProtocolBattle_SendRequest.AgentTryShoot(_position, dir, _power / MaxPower)
                );
        }
    }
    /// <summary>
    /// Shared bullet factory for every shot path. It instantiates the prefab, sets life, damage
    /// range, owner, source weapon, id, velocity and buff type, and applies wind. It then attaches
    /// the buff's visual effect and adds collision ignores against the owner and, for some buffs
    /// and modes, against terrain or teammates.
    /// </summary>
    public Bullet ShootBullet(GameObject bulletPerfab, Vector3 _position, Vector3 _vel, Agent.BF_TYPE bufferType, float _duration, int _id)
    {
        GameObject bulletObject = null;

        bulletObject = GameObject.Instantiate(bulletPerfab, _position, BulletPerfab.transform.rotation) as GameObject;
        if (bulletObject.collider)
        {
            // Keeps the bullet from hitting the agent that fired it the moment it spawns.
            Physics.IgnoreCollision(bulletObject.collider, owner.collider);
        }
        Bullet _bullet = bulletObject.GetComponent<Bullet>();
        _bullet.life = _duration;
        _bullet.damageRange = WeaponData.Range;
        _bullet.owner = owner;
        _bullet.fromWeapon = this;
        _bullet.id = _id;
        _bullet.rigidbody.velocity = _vel;
        _bullet.bufferType = bufferType;
        // Axe bullets take the full horizontal wind scaled by mass. Other bullets take only the
        // part of the wind that lies along their flight direction.
        float wind = MainGame.Instance.wind;
        if (bulletObject.GetComponent<Bullet>() is AxeBullet)
        {
            _bullet.windForce = new Vector3( wind * _bullet.rigidbody.mass, 0, 0 );
        }
        else
        {
            float sqrX = _vel.x * _vel.x;
            float sqrY = _vel.y * _vel.y;
            float a = sqrX / (sqrX + sqrY) * wind*_bullet.rigidbody.mass/2;
            float b = _vel.x * _vel.y / (sqrX + sqrY) * wind*_bullet.rigidbody.mass/2;
            _bullet.windForce = new Vector3(Single.IsNaN(a)?0:a, Single.IsNaN(b)?0:b, 0);
        }
        // Each buff type spawns its own entry from the ItemEffect table as a child of the bullet,
        // so the effect moves with the bullet and is kept in bufferEffect. Buff types with no
        // branch get no effect.
        if (bufferType == Agent.BF_TYPE.BF_TYPE_DAMAGE)
        {
            Transform bufferEffect = GameObject.Instantiate(GamePerfabTable.Instance.ItemEffect[8], _bullet.transform.position, _bullet.transform.rotation) as Transform;
            bufferEffect.parent = _bullet.transform;
            _bullet.bufferEffect = bufferEffect;
        }
        else if (bufferType == Agent.BF_TYPE.BF_TYPE_POISON||bufferType==Agent.BF_TYPE.BF_TYPE_ZOMBIE)
        {
            Transform bufferEffect = GameObject.Instantiate(GamePerfabTable.Instance.ItemEffect[9], _bullet.transform.position, _bullet.transform.rotation) as Transform;
            bufferEffect.parent = _bullet.transform;
            _bullet.bufferEffect = bufferEffect;
        }
        else if (bufferType == Agent.BF_TYPE.BF_TYPE_HEALTH_SHOOT)
        {
            Transform bufferEffect = GameObject.Instantiate(GamePerfabTable.Instance.ItemEffect[23], _bullet.transform.position, _bullet.transform.rotation) as Transform;
            bufferEffect.parent = _bullet.transform;
            _bullet.bufferEffect = bufferEffect;
        }
        else if (bufferType == Agent.BF_TYPE.BF_TYPE_CROSS)
        {
            // Cross bullets pass through terrain. Each terrain collider is ignored, and the
            // Terrain bit is cleared from the bullet's layer mask. Masking the layer number with
            // 0x1F keeps the shift within 0 to 31.
            foreach (DestructableTerrain terrain in MainGame.Instance.terrains)
            {
                Physics.IgnoreCollision(_bullet.collider, terrain.collider);
                _bullet.layer &= ~(1 << (LayerMask.NameToLayer("Terrain") & 0x0000001F));
            }
        }
        else if (bufferType == Agent.BF_TYPE.BF_TYPE_EVIL_DAMAGE)
        {
            Transform bufferEffect = GameObject.Instantiate(GamePerfabTable.Instance.ItemEffect[25], _bullet.transform.position, _bullet.transform.rotation) as Transform;
            bufferEffect.parent = _bullet.transform;
            _bullet.bufferEffect = bufferEffect;
        }
        else if (bufferType == Agent.BF_TYPE.BF_TYPE_ADDELAY)
        {
            // From this branch on, the effect is spawned 0.5 units along negative z from the
            // bullet, not at the bullet's position.
            Transform bufferEffect = GameObject.Instantiate(GamePerfabTable.Instance.ItemEffect[26], _bullet.transform.position - Vector3.forward * 0.5f, _bullet.transform.rotation) as Transform;
            bufferEffect.parent = _bullet.transform;
            _bullet.bufferEffect = bufferEffect;
        }
        else if (bufferType == Agent.BF_TYPE.BF_TYPE_BURNING)
        {
            Transform bufferEffect = GameObject.Instantiate(GamePerfabTable.Instance.ItemEffect[28], _bullet.transform.position - Vector3.forward * 0.5f, _bullet.transform.rotation) as Transform;
            bufferEffect.parent = _bullet.transform;
            _bullet.bufferEffect = bufferEffect;
        }
        else if (bufferType == Agent.BF_TYPE.BF_TYPE_HITBACK)
        {
            Transform bufferEffect = GameObject.Instantiate(GamePerfabTable.Instance.ItemEffect[29], _bullet.transform.position - Vector3.forward * 0.5f, _bullet.transform.rotation) as Transform;
            bufferEffect.parent = _bullet.transform;
            _bullet.bufferEffect = bufferEffect;
        }
        else if (bufferType == Agent.BF_TYPE.BF_TYPE_BLIND || bufferType == Agent.BF_TYPE.BF_TYPE_JESTER)
        {
            Transform bufferEffect = GameObject.Instantiate(GamePerfabTable.Instance.ItemEffect[30], _bullet.transform.position - Vector3.forward * 0.5f, _bullet.transform.rotation) as Transform;
            bufferEffect.parent = _bullet.transform;
            _bullet.bufferEffect = bufferEffect;
        }
        else if (bufferType == Agent.BF_TYPE.BF_TYPE_BLOOD)
        {
            Transform bufferEffect = GameObject.Instantiate(GamePerfabTable.Instance.ItemEffect[31], _bullet.transform.position - Vector3.forward * 0.5f, _bullet.transform.rotation) as Transform;
            bufferEffect.parent = _bullet.transform;
            _bullet.bufferEffect = bufferEffect;
        }
        else if (bufferType == Agent.BF_TYPE.BF_TYPE_BLINDSNOW)
        {
            Transform bufferEffect = GameObject.Instantiate(GamePerfabTable.Instance.ItemEffect[32], _bullet.transform.position - Vector3.forward * 0.5f, _bullet.transform.rotation) as Transform;
            bufferEffect.parent = _bullet.transform;
            _bullet.bufferEffect = bufferEffect;
        }
        // In PvE, bullets fired by an agent on team 0 ignore the colliders of every non-null
        // target on the same team.
        if (PlayerInfomation.Instance.RoomSetting != null && PlayerInfomation.Instance.RoomSetting.gameMode.Get() == EGameMode.eGameMode_PvE && owner.teamId == 0)
        {
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if ((MainGame.Instance.targets[i]!=null)&&(MainGame.Instance.targets[i].teamId == owner.teamId))
                {
                    Physics.IgnoreCollision(_bullet.collider, MainGame.Instance.targets[i].collider);
                }
            }
        }
        return _bullet;
    }
    /// <summary>
    /// Fires a single bullet from the second shared prefab. The camera then follows it without
    /// lerping, and its explosion type is recorded for the after-explosion effect.
    /// </summary>
    public void ShootBat(Vector3 position, Vector2 vel, Agent.BF_TYPE bufferType, float _duration, int _id)
    {
        LogManager.Log_Debug("shoot bat");
        Ready = false;
        Bullet _bullet = ShootBullet(GamePerfabTable.Instance.BulletTable[1], position, vel, bufferType, _duration, _id);
        _bullet.windForce.Set(0, 0, 0);
        MainGame.Instance.GetCameraScrolling().SetLerp(false);
        MainGame.Instance.EffectAfterExplode_Type = _bullet.ExplosionShapeType;
        MainGame.Instance.GetCameraScrolling().SetTarget(_bullet.transform);
    }
    /// <summary>
    /// Fires four copies of the first shared prefab along the diagonals (±vel, ±vel), with ids _id
    /// to _id + 3. Only the first copy is followed by the camera and sets the explosion type.
    /// </summary>
    public void ShootFrogs(Vector3 position, float vel, Agent.BF_TYPE bufferType, float _duration, int _id)
    {
        LogManager.Log_Debug("shoot frogs");
        Ready = false;
        Bullet _bullet = ShootBullet(GamePerfabTable.Instance.BulletTable[0], position, new Vector2(vel, vel), bufferType, _duration, _id);
        ShootBullet(GamePerfabTable.Instance.BulletTable[0], position, new Vector2(-vel, vel), bufferType, _duration, _id + 1);
        ShootBullet(GamePerfabTable.Instance.BulletTable[0], position, new Vector2(-vel, -vel), bufferType, _duration, _id + 2);
        ShootBullet(GamePerfabTable.Instance.BulletTable[0], position, new Vector2(vel, -vel), bufferType, _duration, _id + 3);
        MainGame.Instance.GetCameraScrolling().SetLerp(false);
        MainGame.Instance.EffectAfterExplode_Type = _bullet.ExplosionShapeType;
        MainGame.Instance.GetCameraScrolling().SetTarget(_bullet.transform);
    }
    /// <summary>
    /// Spawns the main bullet, plus any extra bullets, all switched off. It then waits delayTime
    /// and switches every inactive bullet in MainGame.Instance.bullets back on, so the whole volley
    /// starts together.
    /// </summary>
    public IEnumerator ShootStart(float delayTime, Vector3 position, Vector3 vel, Agent.BF_TYPE bufferType, float _duration, int _id)
    {
        Bullet _bullet = ShootBullet(BulletPerfab, position, vel, bufferType, _duration, _id);
        _bullet.gameObject.SetActiveRecursively(false);
        // Steel disperse shots fan out into four more bullets unless the buff is health-shoot,
        // revive-shoot or lock. Fire-shoot, ice-shoot and ice buffs stay on the main bullet only,
        // because the extra bullets get an empty buff.
        if (_bullet.ExplosionShapeType == Bullet.BT_TYPE.BT_TYPE_STEEL_DISPERSE && bufferType!=Agent.BF_TYPE.BF_TYPE_HEALTH_SHOOT && bufferType !=Agent.BF_TYPE.BF_TYPE_REVIVE_SHOOT&&bufferType!=Agent.BF_TYPE.BF_TYPE_LOCK)
        {
            if (bufferType == Agent.BF_TYPE.BF_TYPE_FIRE_SHOOT || bufferType == Agent.BF_TYPE.BF_TYPE_ICE_SHOOT||bufferType == Agent.BF_TYPE.BF_TYPE_ICE)
            {
                bufferType = Agent.BF_TYPE.BF_TYPE_EMPTY;
            }
            // disAngle is 2 degrees in radians. shootAgnel comes from Atan2 and lies in (-π, π].
            float disAngle = 2 * Mathf.PI / 180f;
            float shootAgnel = Mathf.Atan2(vel.y,vel.x);
            float HAngel = 0;
            if ((shootAgnel >= disAngle *6f)&&(shootAgnel<=Mathf.PI - disAngle * 6f))
            {
                if(shootAgnel<Mathf.PI/2)
                {
                    HAngel = 0;
                }
                else
                {
                    HAngel = Mathf.PI;
                }
            }
            else if ((shootAgnel>-Mathf.PI/2)&&(shootAgnel<=Mathf.PI/2))
            {
                HAngel = shootAgnel - disAngle * 6f;
            }
            else
            {
                HAngel = shootAgnel + disAngle * 6f;
            }
            float Sx = 0;
            float Sy = 0;
            // (Sx, Sy) is where the main bullet's path crosses the reference line. The path is
            // taken as x = vx·t, y = vy·t − 5t², which gives t = (vy − vx·tanH)/5 and x =
            // 0.2·(vx·vy − vx²·tanH). A vertical line has no tangent, so only the vx·vy term is
            // kept.
            if((HAngel==Mathf.PI/2)||(HAngel==-Mathf.PI/2))
            {
                Sx = 0;
                Sy = vel.x * vel.y * 0.2f;
            }
            else
            {
                float tanH = Mathf.Tan(HAngel);
                Sx = (vel.x * vel.y - vel.x * vel.x * tanH) * 0.2f;
                Sy = tanH * Sx;
            }
            float power = vel.magnitude;
            Vector3 dir = vel / power;
            // The first loop rotates the direction by +4° and then +2°, using ids _id + 1 and _id
            // + 2. The second loop rotates by −2° and −4°, using ids _id + 3 and _id + 4.
            for (int i = 0; i < 2; i++)
            {
                Vector3 newDir = new Vector2(
                    dir.x * Mathf.Cos(disAngle * (2 - i)) - dir.y * Mathf.Sin(disAngle * (2 - i)),
                    dir.x * Mathf.Sin(disAngle * (2 - i)) + dir.y * Mathf.Cos(disAngle * (2 - i))
                    );
                float tanA = newDir.y / newDir.x;
                // Each spread bullet is re-aimed so that its path along the rotated direction
                // passes through (Sx, Sy). t² = (tanA·Sx − Sy)/5, then vx = Sx/t and vy = (Sy +
                // 5t²)/t.
                float tSqrt = (tanA * Sx - Sy) * 0.2f;
                if (tSqrt > 0)
                {
                    float t = Mathf.Sqrt(tSqrt);
                    newDir.x = Sx / t;
                    newDir.y = (Sy + 5 * tSqrt)/t;
                }
                else
                {
                    // When t² is not positive, the rotated direction cannot reach (Sx, Sy) on that
                    // path, so the bullet keeps the original speed along the rotated direction.
                    newDir *= power;
                }
                Bullet bullet = ShootBullet(BulletPerfab, position, newDir, bufferType, _duration, _id + 1 + i);
                bullet.gameObject.SetActiveRecursively(false);
            }
            for (int i = 0; i < 2; i++)
            {
                Vector3 newDir = new Vector2(
                    dir.x * Mathf.Cos(-disAngle * (i + 1)) - dir.y * Mathf.Sin(-disAngle * (i + 1)),
                    dir.x * Mathf.Sin(-disAngle * (i + 1)) + dir.y * Mathf.Cos(-disAngle * (i + 1))
                    );
                float tanA = newDir.y / newDir.x;
                float tSqrt = (tanA * Sx - Sy) * 0.2f;
                if (tSqrt > 0)
                {
                    float t = Mathf.Sqrt(tSqrt);
                    newDir.x = Sx / t;
                    newDir.y = ( Sy + 5 * tSqrt) / t;
                }
                else
                {
                    newDir *= power;
                }
                Bullet bullet = ShootBullet(BulletPerfab, position, newDir, bufferType, _duration, _id + 3 + i);
                bullet.gameObject.SetActiveRecursively(false);
            }

        }
        else if (_bullet.ExplosionShapeType == Bullet.BT_TYPE.BT_TYPE_MAGIC_LIGHT)
        {
            // Magic light shots add two bullets ahead of the main one unless the buff is one of
            // those listed. A listed buff is cleared to empty and no extra bullets are spawned.
            if (bufferType == Agent.BF_TYPE.BF_TYPE_FIRE_SHOOT || bufferType == Agent.BF_TYPE.BF_TYPE_ICE_SHOOT || bufferType == Agent.BF_TYPE.BF_TYPE_ICE || bufferType == Agent.BF_TYPE.BF_TYPE_HEALTH_SHOOT || bufferType == Agent.BF_TYPE.BF_TYPE_REVIVE_SHOOT || bufferType == Agent.BF_TYPE.BF_TYPE_LOCK || bufferType == Agent.BF_TYPE.BF_TYPE_ZOMBIE)
            {
                bufferType = Agent.BF_TYPE.BF_TYPE_EMPTY;
            }
            else
            {
                Bullet bullet = ShootBullet(BulletPerfab, position, vel, bufferType, _duration, _id + 1);
                // The extra bullets sit 2 and 4 units along the shot direction. A line cast from
                // the owner on the Terrain layer pulls each one back to the first terrain hit, so
                // neither starts inside ground.
                bullet.transform.position = _bullet.transform.position + vel.normalized*2;
                RaycastHit hit;

                if (Physics.Linecast(owner.transform.position, bullet.transform.position, out hit, 1 << LayerMask.NameToLayer("Terrain")))
                {
                    bullet.transform.position = hit.point; // 你可以确定hit对象是地面
                }
                
                bullet.gameObject.SetActiveRecursively(false);

                bullet = ShootBullet(BulletPerfab, position, vel, bufferType, _duration, _id + 2);
                bullet.transform.position = _bullet.transform.position + vel.normalized * 4;
                if (Physics.Linecast(owner.transform.position, bullet.transform.position, out hit, 1 << LayerMask.NameToLayer("Terrain")))
                {
                    bullet.transform.position = hit.point;
                }
                bullet.gameObject.SetActiveRecursively(false);
            }
        }
        yield return new WaitForSeconds(delayTime);
        // The steps below run after the shoot animation delay. Ready is cleared and the attack
        // sound plays before the bullets are switched on.
        Ready = false;
        sound.Play("attack", this.gameObject);
        for (int i = 0; i < MainGame.Instance.bullets.Count; i++)
        {
            if (MainGame.Instance.bullets[i] != null)
            {
                if (!MainGame.Instance.bullets[i].gameObject.active)
                {
                    // Each bullet switched back on gets the same ignores ShootBullet sets up: the
                    // owner, terrain for cross buffs, and same-team targets in PvE for team 0.
                    MainGame.Instance.bullets[i].gameObject.SetActiveRecursively(true);
                    if (MainGame.Instance.bullets[i].collider)
                    {
                        Physics.IgnoreCollision(MainGame.Instance.bullets[i].collider, owner.collider);
                        if (bufferType == Agent.BF_TYPE.BF_TYPE_CROSS)
                        {
                            foreach (DestructableTerrain terrain in MainGame.Instance.terrains)
                            {
                                Physics.IgnoreCollision(MainGame.Instance.bullets[i].collider, terrain.collider);
                            }
                        }
                        if (PlayerInfomation.Instance.RoomSetting != null && PlayerInfomation.Instance.RoomSetting.gameMode.Get() == EGameMode.eGameMode_PvE && owner.teamId == 0)
                        {
                            for (int j = 0; j < MainGame.Instance.targets.Count; j++)
                            {
                                if ((MainGame.Instance.targets[j]!=null)&&(MainGame.Instance.targets[j].teamId == owner.teamId))
                                {
                                    Physics.IgnoreCollision(MainGame.Instance.bullets[i].collider, MainGame.Instance.targets[j].collider);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Steel disperse and magic light bullets start their looping sound. The sound is kept in
        // loopSound so it can be stopped elsewhere.
        if ((_bullet != null && _bullet.ExplosionShapeType == Bullet.BT_TYPE.BT_TYPE_STEEL_DISPERSE) || _bullet.ExplosionShapeType == Bullet.BT_TYPE.BT_TYPE_MAGIC_LIGHT)
        {
            loopSound = _bullet.GetComponent<SoundSet>().PlayLoop("loop", gameObject);
        }
        MainGame.Instance.GetCameraScrolling().SetLerp(false);
        if (_bullet != null)
        {
            MainGame.Instance.EffectAfterExplode_Type = _bullet.ExplosionShapeType;
            MainGame.Instance.GetCameraScrolling().SetTarget(_bullet.transform);
        }
    }
    /// <summary>
    /// Server-driven shot. Frog and bat weapons take their special paths only while
    /// MainGame.Instance.bullets is non-empty. Every other case runs the standard delayed
    /// ShootStart, timed to the owner's ShootAnimTime.
    /// </summary>
    public virtual void ShootServer(Vector3 position, Vector3 vel, Agent.BF_TYPE bulletType, float _duration, int _id)
    {
        MainGame.Instance.TimerGo = false;
        MainGame.Instance.multBulletPos.Clear();
        if (BulletPerfab.GetComponent<Bullet>().ExplosionShapeType == Bullet.BT_TYPE.BT_TYPE_MAGIC_FROG && MainGame.Instance.bullets.Count > 0)
        {
            // Only vel.x is passed on as the frog speed, and it is reused for both axes of every
            // diagonal.
            ShootFrogs(position, vel.x, bulletType, _duration, _id);
        }
        else if (BulletPerfab.GetComponent<Bullet>().ExplosionShapeType == Bullet.BT_TYPE.BT_TYPE_MAGIC_BAT && MainGame.Instance.bullets.Count > 0)
        {
            ShootBat(position, vel, bulletType, _duration, _id);
        }
        else
        {
            owner.SendMessage("DidAttack", SendMessageOptions.DontRequireReceiver);
            owner.SendMessage("SetControllable", false,SendMessageOptions.DontRequireReceiver);
            StartCoroutine(ShootStart(owner.ShootAnimTime, position, vel, bulletType, _duration, _id));
            if(chargeAudio)
                Destroy(chargeAudio.gameObject);
        }
    }
    /// <summary>
    /// Only state 0 has an effect, and only in net mode: the turn timer stops and a start-charging
    /// request is sent.
    /// </summary>
    public virtual void Fire(Vector3 targetPos, int state)
    {
        if (state == 0 && CS_Main.Instance)
        {  // for net mode
            MainGame.Instance.TimerGo = false;
            CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.StartCharging());
        }
    }
    /// <summary>
    /// Clears Ready and nothing else, leaving the cooldown and weapon state unchanged.
    /// </summary>
    public void Reset()
    {
        Ready = false;
    }
}
