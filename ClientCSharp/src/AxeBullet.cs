/*
 * Moves and orients a thrown projectile and keeps fast shots from passing through thin colliders.
 * Update spins the body or aims it along its velocity before the base bullet logic runs.
 * FixedUpdate sphere-casts along each physics step's travel, snaps the bullet onto the first valid
 * hit and applies damage once. Awake must run first, because it seeds the previous position and
 * the extents that the cast uses.
 */
using UnityEngine;

public class AxeBullet : Bullet {
	public bool rotate = true;
	
	protected float minimumExtent;
    protected float partialExtent;
    protected float sqrMinimumExtent;
    protected Vector3 previousPosition;
	
	protected float radius;
	 
	
	protected override void Update()
    {
		// Disperse shots write their position every frame into the shared slot chosen by id.
		if(ExplosionShapeType == Bullet.BT_TYPE.BT_TYPE_STEEL_DISPERSE){
			MainGame.Instance.multBulletPos[id] = mTrans.position;
		}
		if (rotate) 
		{
			if( ExplosionShapeType != Bullet.BT_TYPE.BT_TYPE_STEEL_SWORD && rigidbody != null ){
				// Spin direction follows horizontal travel: moving left turns by +15 times
				// deltaTime, moving right by -15. Sword shots never spin.
				mTrans.RotateAround(Vector3.forward, ( rigidbody.velocity.x < 0 ? 15f : -15f) * Time.deltaTime);
			}
		}
		else
		{
			if (rigidbody){
				if(ExplosionShapeType == Bullet.BT_TYPE.BT_TYPE_STEEL_DISPERSE){
					mTrans.forward = rigidbody.velocity;
				} else {
					mTrans.up = rigidbody.velocity;
				}
			}
		}
		
		base.Update(); 
    }
	
	public override void Awake()
	{
		base.Awake();
		
		previousPosition = this.rigidbody.position;
        minimumExtent = Mathf.Min( Mathf.Min(this.collider.bounds.extents.x, this.collider.bounds.extents.y), this.collider.bounds.extents.z);
        // Example: extents 0.5, 0.5, 0.5 and skinWidth 0.1 give minimumExtent 0.5, partialExtent
        // 0.45 and sqrMinimumExtent 0.25.
        partialExtent = minimumExtent * (1.0f - skinWidth);
        sqrMinimumExtent = minimumExtent * minimumExtent;
        radius = this.GetComponent<SphereCollider>().radius;
		
	}
	
	public override void FixedUpdate()
    {
		base.FixedUpdate();
		
		if (this.rigidbody == null) {
			return;
		}
		 
		
		// Only steps longer than the smallest extent are swept.
		if ( (previousPosition - this.rigidbody.position).sqrMagnitude > this.sqrMinimumExtent)
        {
            var movementThisStep = this.rigidbody.position - previousPosition;
            float movementMagnitude = movementThisStep.magnitude;
			
			RaycastHit hit;
			
			if ( Physics.SphereCast(previousPosition, radius, movementThisStep, out hit, movementMagnitude, layer) ) {
				var hitTrans = hit.transform;
				bool skip = false;
				if(hitTrans.tag == "Player"){	
					var mAgent = hitTrans.GetComponent<Agent>();
					if(mAgent){
						// The owner is passed through. So is any hit agent in room mode 1 when
						// both it and the owner are in team 0.
						if(mAgent == owner || (PlayerInfomation.Instance.RoomSetting != null && PlayerInfomation.Instance.RoomSetting.gameMode.Get () == 1 && mAgent.teamId == 0 && owner.teamId == 0)){
							skip = true;
						}
					}
				}
				if(!skip){
						
	                // Backs off by partialExtent from the hit point along the travel direction, so
	                // the collider rests just short of the surface.
	                mTrans.position = hit.point - (movementThisStep / movementMagnitude) * partialExtent;
	                this.rigidbody.position = mTrans.position;
	
					if (!applyed) {
						ApplyDamage(hit.transform, hit.normal);
					}
				}
            }
        }
		
        previousPosition = this.rigidbody.position;
	}
}
