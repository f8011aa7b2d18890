/*
 * Drives one projectile from spawn to explosion and builds the polygons that explosions cut out of
 * destructible terrain. Awake registers the bullet in MainGame's shared bullet list and caches its
 * transform, physics layer and sound set, and Start begins the looping sound and attaches a trail.
 * Update lazily attaches the visible model, counts life down and re-poses transforms when the map
 * is rotated. The applyed flag makes ApplyDamage run once, whether a collision, life expiry or
 * Explode triggers it. Explode plays impact effects and destroys the object, and the static
 * BuildExplodeShape and DestroyExplodeShape turn a shape type, position and parameter list into
 * terrain damage or new ice.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	public bool useWeaponBundle = false;
	public string[] BudleName;
	
	/// <summary>
	/// Seconds remaining. Update subtracts deltaTime every frame and applies damage once the value
	/// drops below zero.
	/// </summary>
	[HideInInspector]
	public float life = 2;
	
	[HideInInspector]
	public Vector3 ServerVelocity = Vector3.zero;
	
	/// <summary>
	/// Radius for scaring nearby players and pushing rigidbodies in Explode; the tutorial hit test
	/// uses half of it. For scaring only, a value of zero or less is treated as 1.
	/// </summary>
	[HideInInspector]
	public float damageRange = 10.0f;
	
	public Transform[] impact;
	public Transform[] Effect;
	
	/// <summary>
	/// Slot in MainGame.multBulletPos that disperse-type subclasses write their position into.
	/// </summary>
	[HideInInspector]
	public int id = -1;
	
	/// <summary>
	/// Fraction of the smallest collider extent left as a gap when a subclass snaps the bullet back
	/// to a sweep hit.
	/// </summary>
	public float skinWidth = 0.1f;
	
	[HideInInspector]
	public Agent owner;
	
	/// <summary>
	/// Copied from MainGame.PhysicLayer in Awake and used as the layer mask for subclass sphere
	/// casts.
	/// </summary>
	[HideInInspector]
	public int layer = 0;
	
	[HideInInspector]
	public Transform mTrans;
	
	[HideInInspector]
	public bool resetCam = true;
	
	[HideInInspector]
	public Vector3 windForce = Vector3.zero;
	
	public enum BT_TYPE{
		BT_TYPE_NULL = -1,
		BT_TYPE_STEEL_POINT,
		BT_TYPE_STEEL_SWORD,
		BT_TYPE_STEEL_EXPLODE,
		BT_TYPE_STEEL_DISPERSE,
		BT_TYPE_STEEL_X,
		BT_TYPE_MAGIC_POINT,
		BT_TYPE_MAGIC_EXPLODE,
		BT_TYPE_MAGIC_LIGHT,
		BT_TYPE_MAGIC_SWORD,
		BT_TYPE_MAGIC_X,
		BT_TYPE_STEEL_LIGHT,
		BT_TYPE_MAGIC_FROG,
		BT_TYPE_MAGIC_BAT,
		BT_TYPE_STEEL_EXPLODE_CIRCLE
	}
	
	/// <summary>
	/// Set by ApplyDamage. Every caller checks it first, so the sound teardown and rigidbody
	/// removal happen only once.
	/// </summary>
	protected bool applyed = false;
	
	public enum EXPLODE_SHAPE{
		SHAPE_POINT,
		SHAPE_CIRCLE,
		SHAPE_VERTICAL_LINE,
		SHAPE_HORIZONTAL_LINE,
		SHAPE_X,
		SHAPE_ICE,
		SHAPE_LIGHT,
	};
	
	[HideInInspector]
	public PolyDefault ExplosionShape = null;
	
	/// <summary>
	/// Set per prefab. It selects spin, model orientation, the looping sound and whether Explode
	/// pushes nearby rigidbodies.
	/// </summary>
	public BT_TYPE ExplosionShapeType;
	
	protected SoundSet 	sound;
	
	[HideInInspector]
	public Transform model = null;
	
	[HideInInspector]
	public Transform bulletEffect = null;
	
	[HideInInspector]
	public WeaponBase fromWeapon = null;
	
	AudioSource loopSound;
	[HideInInspector]
	public Agent.BF_TYPE bufferType = Agent.BF_TYPE.BF_TYPE_NULL;
	[HideInInspector]
	public Transform bufferEffect = null;
	
	void OnDestroy()
	{
	
		// The weapon's shared loop sound is stopped and removed only when no registered bullets
		// remain, so a volley keeps it playing until the last shot is gone.
		MainGame.Instance.bullets.Remove(this);
	
		if(MainGame.Instance.bullets.Count <= 0 && fromWeapon != null && fromWeapon.loopSound){			
			fromWeapon.loopSound.Stop();	
			Destroy (fromWeapon.loopSound);
		}
	}
	// Use this for initialization
	protected virtual void Start () {
		
		// Disperse and magic-light shots start no looping sound.
		if(sound && ExplosionShapeType != BT_TYPE.BT_TYPE_STEEL_DISPERSE && ExplosionShapeType != Bullet.BT_TYPE.BT_TYPE_MAGIC_LIGHT){
			loopSound = sound.PlayLoop ("loop", this.gameObject);
		}
		// Ice-buffered shots drop their Trail child. All other shots attach an effect prefab, or
		// fall back to the Trail child as bulletEffect.
		if(bufferType != Agent.BF_TYPE.BF_TYPE_ICE){
			if(Effect.Length > 0)
			{
				// Needs fromWeapon to be set. Example: Id 1207 gives (7 - 1) / 3 = 2, an epic of 1
				// or 2 overrides this with 5 or 4, and the index is then clamped to the last
				// prefab.
				int effectIndex = (fromWeapon.WeaponData.Id % 100 - 1) / 3;
				int epic = fromWeapon.WeaponData.Epic % 10;
				if (epic == 1){
					effectIndex = 5;
				} else if (epic == 2) {
					effectIndex = 4;
				}
				if(effectIndex > Effect.Length - 1){
					effectIndex = Effect.Length - 1;
				}
				bulletEffect = Instantiate(Effect[effectIndex], mTrans.position, Quaternion.identity) as Transform;
				
				bulletEffect.parent = mTrans;
			}else{
				bulletEffect = mTrans.Find("Trail");
			}
		}else{
			Transform temp = mTrans.Find("Trail");
			if(temp){
				Destroy(temp.gameObject);
			}
		}
	}
 
	protected virtual void Update () {
		// The model is built on the first frame that fromWeapon is known. If no prefab applies,
		// obj stays null and the check repeats the next frame.
		if (model == null && fromWeapon != null) {
			GameObject obj = null;
			// Buffer types take precedence over the weapon's own mesh.
			if(bufferType == Agent.BF_TYPE.BF_TYPE_ICE){
				obj = Instantiate(GamePerfabTable.Instance.ItemEffect[5].gameObject, mTrans.position, mTrans.rotation) as GameObject;
			}else if(bufferType == Agent.BF_TYPE.BF_TYPE_ICE_SHOOT){
				obj = Instantiate(GamePerfabTable.Instance.ItemEffect[14].gameObject, mTrans.position, mTrans.rotation) as GameObject;
			}else if(bufferType == Agent.BF_TYPE.BF_TYPE_FIRE_SHOOT){
				obj = Instantiate(GamePerfabTable.Instance.ItemEffect[16].gameObject, mTrans.position, mTrans.rotation) as GameObject;
			}else if(bufferType == Agent.BF_TYPE.BF_TYPE_LOCK){
				obj = Instantiate(GamePerfabTable.Instance.ItemEffect[21].gameObject, mTrans.position, mTrans.rotation) as GameObject;
			}else if (fromWeapon.BulletMeshPerfab != null) {
				// Frog shots show the weapon mesh only when this bullet is a FrogBullet.
				if(!(ExplosionShapeType == Bullet.BT_TYPE.BT_TYPE_MAGIC_FROG && !(this is FrogBullet))){
					obj = Instantiate(fromWeapon.BulletMeshPerfab, mTrans.position, mTrans.rotation) as GameObject;
				}
			}
			if (obj) {
				obj.name = "model";
				Transform objTrans = obj.transform;
				objTrans.parent = mTrans ;
				
				// Weapon meshes are tilted 270 degrees about x. The rotateMap branch below
				// reapplies the same offset, so the two stay in step.
				if(fromWeapon.BulletMeshPerfab != null && ExplosionShapeType != BT_TYPE.BT_TYPE_STEEL_SWORD){
					objTrans.rotation *= Quaternion.Euler(270, 0, 0);
				}
				if(ExplosionShapeType == BT_TYPE.BT_TYPE_STEEL_SWORD){
					// Swords skip that tilt; they sit 0.2 to the left and are flipped 180 degrees
					// about x instead.
					objTrans.localPosition = new Vector3(-0.2f, 0, 0);
 					Quaternion rotationTemp = objTrans.localRotation;
					objTrans.localRotation = Quaternion.Euler(180, 0, 0) * rotationTemp;
				}
				if(useWeaponBundle){
					objTrans.localScale = owner.transform.localScale;
				}
				this.model = objTrans;
			}
		}
		
		life -= Time.deltaTime;
		// Outside the tutorial, expiry only applies damage. In the tutorial it also explodes,
		// which destroys the bullet.
		if (life < 0) {
			if (!applyed) {
				ApplyDamage(null, Vector3.zero);
			}
			
			if(MainGame.Instance is MainTutorial){
				Explode(new Vector2(mTrans.position.x, mTrans.position.y));
			}
		}
		
		// On a rotated map, the model and effects are re-posed through SwitchTransform every
		// frame.
		if(MainGame.Instance.rotateMap){
			if(model != null){
				if(fromWeapon.BulletMeshPerfab != null && ExplosionShapeType != BT_TYPE.BT_TYPE_STEEL_SWORD){
					MainGame.Instance.SwitchTransform(model , mTrans.position, mTrans.rotation * Quaternion.Euler(270, 0, 0));
				}else{
					MainGame.Instance.SwitchTransform(model , mTrans.position, mTrans.rotation);
				}
			}
			if(bulletEffect){
				MainGame.Instance.SwitchTransform(bulletEffect , mTrans.position, mTrans.rotation);
			}
			if(bufferEffect){
				MainGame.Instance.SwitchTransform(bufferEffect , mTrans.position, mTrans.rotation);
			}
		}
		
		
		if(MainGame.Instance is MainTutorial){
			// In the tutorial, leaving the level bounds counts as a miss: the bullet explodes and
			// the current step restarts.
			if(!LevelAttributes.Instance.bounds.Contains(mTrans.position)){
				Explode(new Vector2(mTrans.position.x, mTrans.position.y));
				(MainGame.Instance as MainTutorial).RestartStep();
			}
		}
	}

	public static PolyDefault BuildExplodeShape(EXPLODE_SHAPE _shape, Vector2 position, vectorFloat p){
		// Stays null for SHAPE_POINT and SHAPE_LIGHT, which have no branch below.
		PolyDefault AExplodeShape = null;
		if( _shape == EXPLODE_SHAPE.SHAPE_CIRCLE )
		{ //the effect like # inside a circle 
			AExplodeShape = new PolyDefault();
		
			for (int _i=0; _i<12; _i++)
			{
				Vector2 point;
				// Twelve vertices at 30-degree steps, with p[0] scaling x and p[1] scaling y, so
				// unequal values give an ellipse. The world-x value goes into point.y and world-y
				// into point.x, the same order passed to addYX in the other branches.
				point.y = Mathf.Cos(_i/6.0f*Mathf.PI) * (float)p[0] + position.x;
				point.x = Mathf.Sin(_i/6.0f*Mathf.PI) * (float)p[1] + position.y;
				AExplodeShape.add(point);
			}
		} 
		else if ( _shape == EXPLODE_SHAPE.SHAPE_HORIZONTAL_LINE ) 
		{
			AExplodeShape = new PolyDefault();
			// p[0] and p[1] are the x offsets of the two end centres, and p[2] is the end radius.
			Vector2 pos1 = new Vector2((float)p[0], 0) + position;
			Vector2 pos2 = new Vector2((float)p[1], 0) + position;
			float radius = (float)p[2];
			
			Vector2 point;
			Vector2 cPos = pos2;
			for (int _i=0; _i<12; _i++)
			{
				// At i == 3 (90 degrees) the top point round pos2 is added and the centre switches
				// to pos1; at i == 9 (270 degrees) it switches back. The result is a 14-vertex
				// capsule: the 90-270 degree arc lies round pos1 and the rest round pos2.
				if(_i == 3){
					point.y = Mathf.Cos(_i/6.0f*Mathf.PI) * radius + cPos.x;
					point.x = Mathf.Sin(_i/6.0f*Mathf.PI) * radius + cPos.y;
					AExplodeShape.add(point);
					cPos = pos1;
				}
				else if(_i == 9){
					point.y = Mathf.Cos(_i/6.0f*Mathf.PI) * radius + cPos.x;
					point.x = Mathf.Sin(_i/6.0f*Mathf.PI) * radius + cPos.y;
					AExplodeShape.add(point);
					cPos = pos2;
				}
				
				point.y = Mathf.Cos(_i/6.0f*Mathf.PI) * radius + cPos.x;
				point.x = Mathf.Sin(_i/6.0f*Mathf.PI) * radius + cPos.y;
				AExplodeShape.add(point);
			}
		} 
		else if ( _shape == EXPLODE_SHAPE.SHAPE_VERTICAL_LINE ) 
		{ //The effect like line
			AExplodeShape = new PolyDefault();
			// p[0] is the vertical offset of the end and p[1] the half-width. Two points at
			// position plus or minus radius in x are followed by the 180-360 degree half of an
			// ellipse of half-height radius/2 around the end, 9 vertices in all.
			Vector2 pos = new Vector2(0, (float)p[0]) + position;
			float radius = (float)p[1]; 
		
			AExplodeShape.addYX(radius + position.x ,position.y);
			AExplodeShape.addYX(-radius + position.x ,position.y);
			
			Vector2 point;
			for (int _i=6; _i<13; _i++)
			{
				point.y = Mathf.Cos(_i/6.0f*Mathf.PI) * radius + pos.x;
				point.x = Mathf.Sin(_i/6.0f*Mathf.PI) * radius * 0.5f + pos.y;
				AExplodeShape.add(point);
			}
		} 
		else if ( _shape == EXPLODE_SHAPE.SHAPE_X ) 
		{ //The effect like X 
			AExplodeShape = new PolyDefault();
			
			// p[0] to p[3] are the arm lengths along the four diagonals, and p[4] is the arm
			// radius. radius234 is radius times about 1.414, the axis distance at which the corner
			// between two arms is placed.
			float radius = (float)p[4];
			float radius234 = radius * 2.0f / 1.414213f;
			float beta = Mathf.PI/4.0f;
			float alpha = Mathf.PI/2.0f;
			for(int _k=0; _k<4; ++_k){
				float _alpha = _k*alpha+beta;
				Vector2 vDir = new Vector2(Mathf.Cos(_alpha), Mathf.Sin(_alpha));
				Vector2 pos = vDir*(float)p[_k] + position;
				AExplodeShape.addYX(Mathf.Cos(_alpha-beta)*(radius234)+ position.x ,Mathf.Sin(_alpha-beta)*(radius234)+position.y);
				// Each arm end is a half-ellipse, radius by radius/2, rotated by _alpha - alpha
				// (90k - 45 degrees). Each of the 4 arms adds 8 vertices, 32 in all.
				for (int _i=0; _i<7; _i++)
				{
					float xx = Mathf.Cos(_i/6.0f*Mathf.PI) * radius;
					float yy = Mathf.Sin(_i/6.0f*Mathf.PI) * radius * 0.5f;
					Vector2 point;
					point.y = xx * Mathf.Cos(_alpha-alpha) - yy * Mathf.Sin(_alpha-alpha) + pos.x;
					point.x = xx * Mathf.Sin(_alpha-alpha) + yy * Mathf.Cos(_alpha-alpha) + pos.y;
					AExplodeShape.add(point);
				}
			}
		}else if( _shape == EXPLODE_SHAPE.SHAPE_ICE){
			// Starts as a square of half-size rr with corners cut by 0.2. Every terrain polygon is
			// then subtracted, so the ice fills only empty space.
			float rr = (float)p[0];
			AExplodeShape = new PolyDefault();
			AExplodeShape.addYX(position.x - rr+0.2f, position.y - rr);
			AExplodeShape.addYX(position.x -rr, position.y - rr+0.2f);
			AExplodeShape.addYX(position.x - rr, position.y + rr-0.2f);
			AExplodeShape.addYX(position.x - rr+0.2f, position.y + rr);
			AExplodeShape.addYX(position.x + rr-0.2f, position.y + rr);
			AExplodeShape.addYX(position.x + rr, position.y + rr-0.2f);
			AExplodeShape.addYX(position.x + rr, position.y -rr+0.2f);
			AExplodeShape.addYX(position.x + rr-0.2f, position.y - rr);
			
			
			for(int _i=0; _i<MainGame.Instance.terrains.Count; _i++)
			{
				AExplodeShape = PolyClip.clip(PolyClip.OperationType.GPC_DIFF, AExplodeShape, MainGame.Instance.terrains[_i].GetPoly(), 1);
			}
			for(int i=0; i<MainGame.Instance.targets.Count; i++){
				Vector2 pos = MainGame.Instance.targets[i].transform.position;
				float _width = MainGame.Instance.targets[i].GetWidth();
				float _height = MainGame.Instance.targets[i].GetHeight();
				// For each target whose box, padded by 0.1, overlaps the square, a 12-vertex
				// circle with radius equal to the target's height is cut out around it.
				if(Mathf.Abs(pos.x-position.x) < rr + _width*0.5f + 0.1f && Mathf.Abs(pos.y-position.y) < rr + _height*0.5f + 0.1f){
					PolyDefault targetPoly = new PolyDefault(false);
					for (int _ii=0; _ii<12; _ii++)
					{
						Vector2 pp;
						pp.y = Mathf.Cos(_ii/6.0f*Mathf.PI) * _height + pos.x;
						pp.x = Mathf.Sin(_ii/6.0f*Mathf.PI) * _height + pos.y;
						targetPoly.add(pp);
					}
					AExplodeShape = PolyClip.clip(PolyClip.OperationType.GPC_DIFF, AExplodeShape, targetPoly, 1);
				}
			}
		}
	
		return AExplodeShape;
	}
	
	public static void DestroyExplodeShape(EXPLODE_SHAPE shapeType, Vector2 position, vectorFloat p){
		// SHAPE_POINT does nothing.
		if(shapeType == EXPLODE_SHAPE.SHAPE_POINT){
			return ;
		}
		
		PolyDefault AExplodeShape = BuildExplodeShape(shapeType, position, p);
		
		// Chain lightning: p holds target ids. The first bolt starts at the explosion, and each
		// later bolt starts at the previously matched target.
		if(shapeType == EXPLODE_SHAPE.SHAPE_LIGHT){
			Transform effect = null;
			Transform target = null;
			for(int i=0; i<p.Count; ++i){
				if(target == null)
				{
					effect = Instantiate(GamePerfabTable.Instance.ItemEffect[19], (Vector3)position - Vector3.forward, Quaternion.identity) as Transform;
				}else{
					effect = Instantiate(GamePerfabTable.Instance.ItemEffect[19], target.position + new Vector3(0,0.9f,-1), Quaternion.identity) as Transform;
				}
				// Ids arrive as floats and are truncated to int. An unmatched id leaves that
				// bolt's target unset and does not move the chain start.
				int player_id = (int)(float)p[i];
				for(int _i=0; _i<MainGame.Instance.targets.Count; _i++)
				{
					if(MainGame.Instance.targets[_i].id == player_id){
						effect.GetComponent<LightningBolt>().targetPosition = MainGame.Instance.targets[_i].transform.position+new Vector3(0,0.9f,-1);
						target = MainGame.Instance.targets[_i].transform;
						break;
					}
				}// end for
			}// end for i
		}else if(shapeType == EXPLODE_SHAPE.SHAPE_VERTICAL_LINE){
			// For this shape, p[0] sets the bolt's vertical reach. A width (p[1]) above 0.4
			// enlarges the particles by 1.5 and tints them white.
			Transform effect = Instantiate(GamePerfabTable.Instance.ItemEffect[19], (Vector3)position - Vector3.forward, Quaternion.identity) as Transform;
			effect.GetComponent<LightningBolt>().targetPosition = (Vector3)position + new Vector3(0, (float)p[0], -1);
			if((float)p[1] > 0.4f){
				effect.particleEmitter.minSize = effect.particleEmitter.minSize * 1.5f;
				effect.particleEmitter.maxSize = effect.particleEmitter.maxSize * 1.5f;
				effect.renderer.materials[0].SetColor("_TintColor", Color.white);
			}
		}
		
		//destroy terrain
		if(AExplodeShape != null){
			// Ice becomes a new destructible terrain, bounded by position plus or minus p[0], and
			// is registered so that later ice shapes subtract it too.
			if(shapeType == EXPLODE_SHAPE.SHAPE_ICE){
				GameObject obj = new GameObject("Ice");
				obj.transform.rotation = Quaternion.identity;
				obj.transform.position = Vector3.zero;
				DestructableTerrain terrain = obj.AddComponent<DestructableTerrain>();
				terrain.MaterialTerrain[0] = GamePerfabTable.Instance.iceMat;
				terrain.MaterialTerrain[1] = GamePerfabTable.Instance.iceMatSide;
				float ra = (float)p[0];
				terrain.Create(AExplodeShape, position - new Vector2(ra, ra), position + new Vector2(ra, ra));
				MainGame.Instance.terrains.Add(terrain);
			}else if(shapeType != EXPLODE_SHAPE.SHAPE_VERTICAL_LINE){
				for(int i=0; i<MainGame.Instance.terrains.Count; i++)
				{
					MainGame.Instance.terrains[i].DestroyShape(AExplodeShape, position);
				}
			}
		}
	}
	
	public virtual void Explode(Vector2 position){
		// Reactivates the object if needed and applies damage once. Effects play only inside the
		// level bounds, and the object is always destroyed at the end.
		if(!gameObject.active){
			gameObject.SetActiveRecursively(true); 
		}
		if( !applyed ){
			ApplyDamage(null, Vector3.zero);
		}
		
		mTrans.position = position;
		
		if(MainGame.Instance.rotateMap){ 
			if(model != null){
				if(fromWeapon.BulletMeshPerfab != null){
					MainGame.Instance.SwitchTransform(model , mTrans.position, mTrans.rotation*fromWeapon.BulletMeshPerfab.transform.rotation);
				}else{
					MainGame.Instance.SwitchTransform(model , mTrans.position, mTrans.rotation);
				}
			}
			if(bulletEffect){
				MainGame.Instance.SwitchTransform(bulletEffect , mTrans.position, mTrans.rotation);
			}
		}
		
		if(LevelAttributes.Instance.bounds.Contains(position)){
			//player scared
			for(int i=0; i<MainGame.Instance.targets.Count; i++){
				if(MainGame.Instance.targets[i] is Player){
					float range = damageRange;
					if (range <= 0.0f) {
						range = 1.0f;
					}
					Player pp = (Player)MainGame.Instance.targets[i];
					// Every Player except the owner within range receives DidScare.
					if(pp != owner){
						if(((Vector2)pp.transform.position - position).magnitude < range)
							pp.SendMessage("DidScare");
					}
				}
			}
			
			Vector3 effect_position = mTrans.position+new Vector3(0, 0, -1);
			Transform new_effect = null;
			// Buffer types pick a fixed item effect. Otherwise the impact prefab is chosen by the
			// same weapon id and epic rule that Start uses for the trail.
			if(bufferType == Agent.BF_TYPE.BF_TYPE_ICE || bufferType == Agent.BF_TYPE.BF_TYPE_LOCK){
				
				effect_position = MainGame.Instance.GetNewVec(effect_position.x, effect_position.y, effect_position.z);
				new_effect = Instantiate(GamePerfabTable.Instance.ItemEffect[6], effect_position, Quaternion.identity) as Transform;
				sound.Play("impact", mTrans.position);
			}else if(bufferType == Agent.BF_TYPE.BF_TYPE_ICE_SHOOT){
				effect_position = MainGame.Instance.GetNewVec(effect_position.x, effect_position.y, effect_position.z);
				new_effect = Instantiate(GamePerfabTable.Instance.ItemEffect[15], effect_position, Quaternion.identity) as Transform;
				sound.Play("impact", mTrans.position);
			}else if(bufferType == Agent.BF_TYPE.BF_TYPE_FIRE_SHOOT){
				effect_position = MainGame.Instance.GetNewVec(effect_position.x, effect_position.y, effect_position.z);
				new_effect = Instantiate(GamePerfabTable.Instance.ItemEffect[17], effect_position, Quaternion.identity) as Transform;
				sound.Play("impact", mTrans.position);
			}else if(bufferType == Agent.BF_TYPE.BF_TYPE_ZOMBIE){
				effect_position = MainGame.Instance.GetNewVec(effect_position.x, effect_position.y, effect_position.z);
				new_effect = Instantiate(GamePerfabTable.Instance.ItemEffect[10], effect_position, Quaternion.identity) as Transform;
				sound.Play("impact", mTrans.position);
			}else if(bufferType == Agent.BF_TYPE.BF_TYPE_HEALTH_SHOOT){
				effect_position = MainGame.Instance.GetNewVec(effect_position.x, effect_position.y, effect_position.z);
				new_effect = Instantiate(GamePerfabTable.Instance.ItemEffect[1], effect_position, Quaternion.identity) as Transform;
				sound.Play("impact", mTrans.position);
			}else{
				effect_position = MainGame.Instance.GetNewVec(effect_position.x, effect_position.y, effect_position.z);
				if(impact.Length > 0){
					int impactIndex = (fromWeapon.WeaponData.Id % 100 - 1) / 3;
					int epic = fromWeapon.WeaponData.Epic % 10;
					if (epic == 1){
						impactIndex = 5;
					} else if (epic == 2) {
						impactIndex = 4;
					}
					if(impactIndex > impact.Length - 1){
						impactIndex = impact.Length - 1;
					}
					new_effect = Instantiate(impact[impactIndex], effect_position, Quaternion.identity) as Transform;
				}
				
				if(bufferType == Agent.BF_TYPE.BF_TYPE_POISON){
					Instantiate(GamePerfabTable.Instance.ItemEffect[10], effect_position, Quaternion.identity);
				}
				sound.Play("impact", mTrans.position);
			}
			
			
			// This bullet stays registered until OnDestroy, so a count of 1 means it is the last
			// one. Only then does the camera follow the impact, unless it is already on
			// CameraPosition.
			if(MainGame.Instance.bullets.Count <= 1 && !(MainGame.Instance is MainTutorial)){
				if(MainGame.Instance.GetCameraScrolling().target == null || MainGame.Instance.GetCameraScrolling().target.name != "CameraPosition"){
					if(!MainGame.Instance.rotateMap && new_effect != null){
						MainGame.Instance.GetCameraScrolling().SetTarget(new_effect);
					}else if(MainGame.Instance.rotateMap && new_effect != null){
						Camera.main.transform.parent.position = new Vector3(position.x, position.y, Camera.main.transform.parent.position.z);
					}
				}
			}
			
			// The shake is skipped on rotated maps, for prefabs without impact effects and for
			// healing shots.
			if(Camera.main.animation && !MainGame.Instance.rotateMap 
				&& impact.Length > 0
				&& bufferType != Agent.BF_TYPE.BF_TYPE_HEALTH_SHOOT)
			{
				Camera.main.animation.Play("CameraShake_Explosion");
			}
		}
		
		// Explosive and sword types push rigidbodies on the layer 1 << 17 with force 2000 within
		// damageRange.
		if(ExplosionShapeType == BT_TYPE.BT_TYPE_MAGIC_EXPLODE || ExplosionShapeType == BT_TYPE.BT_TYPE_STEEL_EXPLODE || ExplosionShapeType == BT_TYPE.BT_TYPE_MAGIC_SWORD 
			|| ExplosionShapeType == BT_TYPE.BT_TYPE_STEEL_SWORD || ExplosionShapeType == BT_TYPE.BT_TYPE_STEEL_EXPLODE_CIRCLE){
			Collider[] cols = Physics.OverlapSphere(mTrans.position, damageRange, 1 << 17);
        	foreach(var col in cols){
				if(col.rigidbody){
					col.rigidbody.AddExplosionForce(2000f, mTrans.position, damageRange);
				}
			}
		}
		
		Destroy (gameObject);
	}
	
	/// <summary>
	/// Removing the rigidbody makes both FixedUpdate methods return early from then on. In the
	/// tutorial, the enemy takes 100 damage if it is within half of damageRange (range 10 needs 5
	/// or less); otherwise the step restarts.
	/// </summary>
	protected virtual void ApplyDamage(Transform obj, Vector3 direction)
	{
		LogManager.Log_Debug("Client Explode!");
		if(loopSound){
			loopSound.Stop();
			Destroy (loopSound);
			loopSound = null;
		}
		
		if(this.rigidbody){
			Destroy(this.rigidbody);
		}
		applyed = true;
		if(MainGame.Instance is MainTutorial){
			Tutorial_Enemy bB = (MainGame.Instance as MainTutorial).tutorialEnemy;
			var length = (bB.mTrans.position - mTrans.position).magnitude;
			if(length <= damageRange / 2.0f){
				bB.HPChange(-100, 0, Agent.HEALTH_CHANGE_TYPE.HC_TYPE_DAMAGE_PHYSICS);
			}else{
				(MainGame.Instance as MainTutorial).RestartStep();
			}
		}
		// markObj, when present, is moved to where the damage was applied.
		if(MainGame.Instance.markObj){
			MainGame.Instance.markObj.position = this.transform.position;
		}
	}
	
	protected void OnCollisionEnter(Collision collision)
	{
        Agent playerAgent = collision.other.GetComponent<Agent>();
        // Contacts with the firing agent are ignored without setting applyed, so the bullet keeps
        // flying.
        if (playerAgent && playerAgent == owner)
        {
            LogManager.Log_Warn("oh ,fucking Unity bug!");
            return;
        }
		if (!applyed) {
			// Only the first contact's normal is passed on.
			ApplyDamage(collision.transform, collision.contacts[0].normal);
		}
		
		if(MainGame.Instance is MainTutorial){
			Explode(new Vector2(mTrans.position.x, mTrans.position.y));
		}
	}
	public virtual void Awake()
	{
	
		// mTrans is cached first because every other method reads it, including subclass overrides
		// that call base.Awake before their own setup.
		mTrans = transform;
		
		MainGame.Instance.bullets.Add(this);
		layer = (int)MainGame.Instance.PhysicLayer;
		
		sound = GetComponent<SoundSet>();
	}
	
   
	public virtual void FixedUpdate(){
		// Wind is added every physics step until ApplyDamage removes the rigidbody.
		if (this.rigidbody == null) {
			return;
		}
		this.rigidbody.AddForce(windForce);
	}
}
