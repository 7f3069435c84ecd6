using UnityEngine;

/// <summary>
/// Player action script.
/// </summary>
public class PlayerAction : MonoBehaviour {
	private bool inAction;	
	private bool inActionHold;
	private bool inActionPull;	
	private bool forceUnHold;
	private string objectInPullingName = string.Empty;

	private float spritePadding = .6f;
	private bool isPressAction;
	private bool facingRight;

	//ref
	private GameObject objectInPulling;
	private GameObject myParent;
	private int facingValue;
	private SpriteRenderer myParentSpriteRenderer;	
	private float myParentFootPosition;
	private Transform oldParentHold;
	private GameObject itemHolding;
	private SpriteRenderer instanceHold;
	private Transform objectCheckAction;
	private GameObject levelMain;
	private LevelAudio levelAudio;
	private Rigidbody2D myRb;
	private float myRbX;
	private float myRbY;
	private PlayerControl parentPlayerControl;
	private Animator parentAnimator;
	private int baseLayerAnimator;
	private float handSize = 0.4f; // points mano	
	private float pointHold; // points left and right hold objects

	
	/// <summary>
	/// Force released item.
	/// </summary>
	/// <param name="item">Item gameObject.</param>
	public void MakeUnhold (GameObject item = null)
	{
		if(item!=null){
			this.itemHolding = item;
		}
		// The release itself happens in the next Update, which clears this flag.
		this.forceUnHold = true; // Force release inAction.
	}
	
	private void Start () {
		this.myParent = this.transform.parent.gameObject;
		this.myParentSpriteRenderer = myParent.GetComponent<SpriteRenderer>();
		this.SetBaseAnimator();

		// Object check action.
		// Used for holding object.
		this.objectCheckAction = this.transform.parent.Find("ObjectCheckAction");		
		this.levelMain = GameObject.Find("LevelMain");
		this.levelAudio = this.levelMain.GetComponent<LevelAudio>();
		this.myRb = this.myParent.GetComponent<Rigidbody2D>();
		this.parentPlayerControl = this.GetComponentInParent(typeof(PlayerControl)) as PlayerControl;
		this.parentAnimator = this.myParent.GetComponent<Animator>();
	}
	
	/// <summary>
	/// Sets the animator for the action char.
	/// </summary>
	public void SetBaseAnimator()
	{		
		int k = ApplicationData.playerModelSelect;
		// Each player model owns two animator layers: base at (k-1)*2 and action at the next
		// index, so model 1 uses layers 0 and 1.
		this.baseLayerAnimator = ((k-1)*2);
	}
	
	/// <summary>
	/// Gets the animator for the action char.
	/// </summary>
	public int GetBaseAnimator()
	{
		return this.baseLayerAnimator;
	}

	/// <summary>
	/// Fixeds the update.
	/// </summary>
	private void FixedUpdate () { 
		
		// Weights switch between the base layer and the action layer; both must be updated
		// together so only one layer is visible.
		if(this.inAction){ // blocca i movimenti dello standard e passa all'azione
			this.parentAnimator.SetLayerWeight(this.baseLayerAnimator,0);
			this.parentAnimator.SetLayerWeight((this.baseLayerAnimator+1),1);
			
			if(inActionPull){
				// Walking against the facing direction while pulling plays the animation backwards
				// at half speed.
				if((this.parentPlayerControl.GetInput("H") < 0f && this.parentPlayerControl.facingRight)
					|| (this.parentPlayerControl.GetInput("H") > 0f && !this.parentPlayerControl.facingRight)
				){
					parentAnimator.SetFloat("speed",-0.5f);
				} else {
					parentAnimator.SetFloat("speed",1);
				}	
			}			
		}
		else
		{
			this.parentAnimator.SetLayerWeight(this.baseLayerAnimator,1);
			this.parentAnimator.SetLayerWeight((this.baseLayerAnimator+1),0);
			this.parentAnimator.SetFloat("speed",1);
		}	
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () {
		isPressAction = this.parentPlayerControl.GetStatus("isPressAction");
		
		//is on holding something
		int childCountObjectCheckAction = 0;
		if(this.objectCheckAction != null) {
			childCountObjectCheckAction = this.objectCheckAction.childCount;
			
			// If the held object left the hand by other means, force the release path to clean up
			// state.
			if(this.inActionHold && childCountObjectCheckAction == 0){
				this.forceUnHold = true;	
			}
			
			// stop move hold item
			if(childCountObjectCheckAction > 0){
				this.itemHolding = this.objectCheckAction.GetChild(0).gameObject; //debug itemHolding
				
				// An item that has slid more than 2 units below the hand is snapped back and
				// released.
				if(this.itemHolding.transform.localPosition.y < -2){
					this.itemHolding.transform.localPosition = new Vector2(this.itemHolding.transform.localPosition.x,0);
					this.forceUnHold = true;
				}
				
			}	
		}
		// Holding is defined solely by the hand object having a child.
		this.inActionHold = childCountObjectCheckAction>0?true:false; // regola gestione action hold
		
		//is pressed action button and is on holding something must have
		if((( this.inActionHold && this.isPressAction ) || this.forceUnHold)){
			this.forceUnHold = false;
			this.parentPlayerControl.SetStatus("isPressAction",false);
			this.inAction = false;
			this.inActionHold = false;
			
			//box no parent and restore rigid and collider
			if(itemHolding!=null){
				itemHolding.GetComponent<Collider2D>().isTrigger = false;
				if(itemHolding.GetComponent<Rigidbody2D>()!=null){
					itemHolding.GetComponent<Rigidbody2D>().isKinematic = false;
					
					this.facingRight = this.parentPlayerControl.facingRight;
					// Throw force grows with the player's horizontal speed plus a 0.6 push in the
					// facing direction. Standing facing right gives x = 0.6, y = 0.6*60 + 0.6*28 +
					// 36 = 88.8, force (108, 88.8).
					this.myRbX = facingRight?this.myRb.velocity.x + 0.6f:this.myRb.velocity.x - 0.6f;
					this.myRbY = Mathf.Abs(this.myRbX) * 60 + Mathf.Abs(this.myRbX) * 28 + 36;
					// Vertical force is capped at 460.
					if(this.myRbY > 460){
						this.myRbY = 460;	
					}
					
					//clamp hor force
					if(this.myRbX > 5)
						this.myRbX = 5;
					else if(this.myRbX < -5)
						this.myRbX = -5;
					
					// Velocity is cleared first so the force alone sets the throw.
					itemHolding.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
					itemHolding.GetComponent<Rigidbody2D>().AddForce(new Vector2(this.myRbX*180f,this.myRbY));		
				}
				
				
				//restore old parent
				itemHolding.transform.parent = this.oldParentHold;
				this.itemHolding = null;
				this.levelAudio.PlaySound("audioDown");//effect release box
			}
		}

		//is on pulling something must have
		if(this.inActionPull)
		{
			if(this.objectInPulling == null){
				this.inAction = false;
				this.inActionPull = false;
				this.parentPlayerControl.SetStatus("isFlipLocked",false);
			}
			else if(!this.isPressAction && this.inActionPull && this.objectInPullingName == this.objectInPulling.name) // debug, use objectInPulling.name to match double block
			{
				this.inAction = false;
				this.inActionPull = false;
				this.objectInPullingName = string.Empty; // debug, no activation twice
				
				//restore original stone weight
				if(!ApplicationData.isMoveStoneAble)
					this.objectInPulling.GetComponent<Rigidbody2D>().mass /= 3f;
				
				// pull skill
				if(ApplicationData.isTrowBigObjectAble && this.parentPlayerControl.GetInput("V") > 0f){
					int newForce = this.parentPlayerControl.facingRight?1:-1;
					this.objectInPulling.GetComponent<Rigidbody2D>().velocity = new Vector2(newForce * 2f,5);// setting on
				}
				
				//restore to flipped
				Destroy(this.objectInPulling.GetComponent<DistanceJoint2D>());
				//imposta free move
				this.parentPlayerControl.SetStatus("isFlipLocked",false);				
				this.levelAudio.PlaySound("audioPullDown"); //effet tide stone
			} 
		}
	}
	
	/// <summary>
	/// Raises the trigger stay2 d event.
	/// </summary>
	/// <param name="colliderOther">Collider other.</param>
	private void OnTriggerStay2D (Collider2D colliderOther)
	{
		this.isPressAction = this.parentPlayerControl.GetStatus("isPressAction");
		
		//case hold
		if(colliderOther.tag == "CanHold" && colliderOther.tag != "CanPull" && !this.inActionPull){
			// Get direction
			this.facingRight = this.parentPlayerControl.facingRight;
			this.facingValue = facingRight?1:-1;
			
			//case secondary hold
			if(!this.inActionHold){
				// The action press is consumed here so the same press does not also trigger a
				// release in Update.
				this.parentPlayerControl.SetStatus("isPressAction",false);
				//case can not move
				if( this.isPressAction && !this.inAction && !this.inActionHold
					&& !colliderOther.gameObject.GetComponent<Rigidbody2D>().isKinematic
					){
					this.inAction = true;
					this.inActionHold = true;
					
					// Set physic value for holding object
					colliderOther.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
					colliderOther.gameObject.GetComponent<Rigidbody2D>().angularVelocity = 0;
					colliderOther.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
					colliderOther.gameObject.transform.rotation = this.transform.rotation;						
					// box no parent and restore rigid and collider
					colliderOther.isTrigger = true;
					//take old parent
					this.oldParentHold = colliderOther.gameObject.transform.parent; //holding
					
					//make my child
					colliderOther.gameObject.transform.parent = this.objectCheckAction; // holding
					this.SetHoldPosition(colliderOther.gameObject); // debug
				
					this.levelAudio.PlaySound("audioCatch"); // effect tide stone
				}
			}
		}
		else if(colliderOther.tag == "CanPull" && colliderOther.tag != "CanHold" && this.isPressAction && !this.inAction  && !this.inActionPull && !colliderOther.gameObject.GetComponent<DistanceJoint2D>()
			){
			const float fieldDetectionLenght =0.45f;
			SpriteRenderer colliderOtherSpriteRenderer = colliderOther.gameObject.GetComponent<SpriteRenderer>(); // primary

			// Foot height is the sprite bottom raised by the padding.
			this.myParentFootPosition = this.myParent.transform.position.y - (this.myParentSpriteRenderer.bounds.extents.y - this.spritePadding);

			// equiv pos Y
			float colliderOtherPointTop = colliderOther.transform.position.y + colliderOtherSpriteRenderer.bounds.extents.y;
			float colliderOtherPointBottom = colliderOther.transform.position.y - colliderOtherSpriteRenderer.bounds.extents.y;
			// Pull starts only when the object's vertical extent overlaps the range from the feet
			// to the player's centre.
			if(colliderOtherPointTop < this.myParentFootPosition || colliderOtherPointBottom > myParent.transform.position.y){
				return; // solo se dentro il campo in alto o in basso
			}
			
			//block flip and move
			this.inAction = true;
			this.inActionPull = true;
			this.parentPlayerControl.SetStatus("isFlipLocked", true);
			
			if(!ApplicationData.isMoveStoneAble)
				colliderOther.gameObject.GetComponent<Rigidbody2D>().mass *= 3f; // effetto peso pietra, solo senza isMoveStoneAble skill
			
			colliderOther.gameObject.GetComponent<Rigidbody2D>().isKinematic = false; // restore setting movement
			
			// add joint to object				
			DistanceJoint2D instance =  colliderOther.gameObject.AddComponent<DistanceJoint2D>();
			instance.connectedBody = this.transform.parent.gameObject.GetComponent<Rigidbody2D>();
			instance.maxDistanceOnly = true;
			instance.enableCollision = true;
			this.objectInPulling = colliderOther.gameObject; // debug, holding pull
			this.objectInPullingName = this.objectInPulling.name; // debug, no activation twice
			
			// Objects taller than the player are attached 0.3 units higher on the player body.
			if(this.myParentSpriteRenderer.bounds.extents.y < colliderOtherSpriteRenderer.bounds.extents.y){
				instance.connectedAnchor = new Vector2(0,0.3f);
			}
			float angleFlipped = colliderOther.gameObject.transform.eulerAngles.z;
			// Near-axis rotations (within 10 degrees of a multiple of 90) use a longer joint than
			// diagonal ones.
			float offsetFlipped = (angleFlipped%90 > 80 || angleFlipped%90 < 10)?1.05f:0.75f;
			float objectSizePositionAdjust = colliderOtherSpriteRenderer.bounds.extents.y/colliderOtherSpriteRenderer.bounds.extents.x;
			if(objectSizePositionAdjust > 1.2f && objectSizePositionAdjust <= 2.5f){
				offsetFlipped *= 0.8f;
			} else if(objectSizePositionAdjust > 2.5f) {
				offsetFlipped *= 1.3f;
			} else if(objectSizePositionAdjust < 0.3f){
				offsetFlipped *= 0.5f;	
			}
			// A square upright stone with half width 1 gets 1.05 * 1 + 0.45 = 1.5.
			instance.distance = offsetFlipped * colliderOtherSpriteRenderer.bounds.extents.x + fieldDetectionLenght; // dbg
			
			this.levelAudio.PlaySound("audioPullUp");
		}
	}
	
	/// <summary>
	/// Sets the position of the hold.
	/// </summary>
	/// <param name="gameObjectOther">Game object other.</param>
	private void SetHoldPosition(GameObject gameObjectOther) 
	{				
		this.instanceHold = gameObjectOther.GetComponent<SpriteRenderer>();
		// The item is placed beside the player in the facing direction, overlapping by handSize so
		// it sits in the hand.
		this.pointHold = this.myParent.transform.position.x + this.facingValue*(this.myParentSpriteRenderer.bounds.extents.x + instanceHold.bounds.extents.x - this.handSize); // player point hold
		gameObjectOther.transform.position = new Vector3(pointHold,this.transform.position.y,this.transform.position.z); // hand
		gameObjectOther.transform.rotation = this.transform.rotation; // rigid restore		
	}
	
}
