/*
 * Acts as a gate that bounces the player back on contact. When its booth's ticket stays in its
 * trigger, it unlocks the attraction chosen by workFor. GetTicket either sets a static
 * ApplicationData flag or destroys or unlocks scene objects, starts the ElectricBox animator and
 * runs DestroyAllObject. That coroutine pulls the ticket in, calls MakeDestroy to remove it, and
 * then restores this object's facing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TicketChecker : MonoBehaviour {

	public modes workFor;
	public enum modes{FerrisWheel, RollerRail, BubbleHerricane, SkyLift, HauntedHouse, IceDome, PedalBoat, WaterPark, RotatingPlatform, LavaWorld, SkySwing, InvisibleBlock, WarpTube};
	private GameObject ticket;
	private GameObject electricBox;
	private LevelMain levelMainScript;
	private LevelAudio levelMainAudio;
	private bool done;
	private bool LockCoroutine;

	void Start () {
		// The ticket and ElectricBox are looked up under this object's parent, so both must exist
		// there or Start fails.
		ticket=transform.parent.Find("BoothTicket/Ticket").gameObject;
		electricBox=transform.parent.Find("ElectricBox").gameObject;
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
	}
	
	void OnCollisionEnter2D(Collision2D collisionOther) {
		if(collisionOther.collider.tag=="Player"){			
			StartCoroutine(MakePlayerReflex(collisionOther.gameObject));
		}
	}
	
	void OnTriggerStay2D(Collider2D other) {
		// OnTriggerStay2D fires on every physics step while the ticket overlaps; the done flag in
		// GetTicket makes the unlock happen only once.
		if(other.gameObject==ticket){
			GetTicket();
		}
	}
	
	IEnumerator MakePlayerReflex(GameObject player){
		// LockCoroutine ignores further bumps for 0.4 s.
		if(!LockCoroutine){
			LockCoroutine=true;
			// The player is pushed away from this object: a player on the left gets xReflex -1 and
			// a velocity of (-1.5, 4).
			int xReflex=transform.position.x > player.transform.position.x ? -1:1;
			player.GetComponentInParent<PlayerControl>().SetStatus("canMove", false, true);
			player.GetComponentInParent<Rigidbody2D>().velocity=new Vector2(xReflex*1.5f, 4);
			levelMainAudio.PlaySound("audioReflex");
			yield return new WaitForSeconds(0.4f);
			LockCoroutine=false;
		}
	}
	
	void GetTicket(){
		if(!done){
			// done is set before any branch runs, so a later overlap cannot repeat the unlock or
			// restart the destroy sequence.
			done=true;
			
			switch (workFor)
			{
			case modes.FerrisWheel:
				ApplicationData.isFerrisWheelEnable=true;
				break;
			case modes.RollerRail:
				ApplicationData.isRollerRailEnable=true;
				break;
			case modes.BubbleHerricane:
				ApplicationData.isBubbleHerricaneEnable=true;
				break;
			case modes.SkyLift:
				ApplicationData.isSkyLiftEnable=true;
				break;
			case modes.PedalBoat:
				// The PedalBoat, WaterPark and WarpTube branches unlock by destroying every object
				// that carries the matching tag.
				foreach (GameObject chain in GameObject.FindGameObjectsWithTag("DuckBicycleChain")) {
					levelMainScript.DestroyWithParticle(chain, "ParticleShiny", true);
				}
				break;
			case modes.WaterPark:
				foreach (GameObject door in GameObject.FindGameObjectsWithTag("WaterParkDoor")) {
					levelMainScript.DestroyWithParticle(door, "ParticleShiny", true);
				}
				break;
			case modes.RotatingPlatform:
				ApplicationData.isRotatingPlatformEnable=true;
				break;
			case modes.HauntedHouse:
				// HauntedHouse and IceDome look up their door by exact object name and call
				// MakeUnlock on its Door component.
				GameObject.Find("DoorHauntedHouse").GetComponent<Door>().MakeUnlock();
				break;
			case modes.IceDome:
				GameObject.Find("DoorIceDome").GetComponent<Door>().MakeUnlock();
				break;
			case modes.SkySwing:
				foreach (GameObject SkySwing in GameObject.FindGameObjectsWithTag("SkySwing")) {
					// The flag is set inside the loop, so it stays false when no object is tagged
					// SkySwing.
					ApplicationData.isSkySwingEnable=true;
					levelMainScript.DestroyWithParticle(SkySwing.transform.Find("LockSeesaw").gameObject, "ParticleShiny", true);
					SkySwing.transform.Find("Seesaw").GetComponent<Rigidbody2D>().freezeRotation=false;
					// The seesaw is unfrozen and its motor runs for 0.4 s, after which
					// StopHingeJoint2DMotor switches it off, giving the seesaw a short push.
					SkySwing.transform.Find("Seesaw").GetComponent<HingeJoint2D>().useMotor=true;
					StartCoroutine(StopHingeJoint2DMotor(SkySwing.transform.Find("Seesaw").gameObject));
				}
				break;
			case modes.InvisibleBlock:
				ApplicationData.isInvisibleBlockEnable=true;
				// The InvisibleBlockBaseLight sprite fades in over about 3 s.
				StartCoroutine(FadeInVisible(GameObject.Find("InvisibleBlockBaseLight").GetComponent<SpriteRenderer>()));
				break;
			case modes.WarpTube:
				foreach (GameObject LockTube in GameObject.FindGameObjectsWithTag("LockTube")) {
					levelMainScript.DestroyWithParticle(LockTube, "ParticleShiny", true);
				}
				break;
			}
			electricBox.GetComponent<Animator>().enabled=true;
			StartCoroutine(DestroyAllObject());
		}
	}
	
	IEnumerator FadeInVisible(SpriteRenderer mySp){
		yield return new WaitForSeconds(1f);
		// After a 1 s wait, alpha rises by 0.1 every 0.2 s for ten steps and is then set to
		// exactly 1.
		for (int i=0; i<10; i++) {
			yield return new WaitForSeconds(0.2f);
			mySp.color=new Color(1f, 1f, 1f, mySp.color.a+0.1f);
		}
		mySp.color= new Color(1f, 1f, 1f, 1f);
	}
	
	IEnumerator StopHingeJoint2DMotor(GameObject Seesaw){
		yield return new WaitForSeconds(0.4f);
		Seesaw.GetComponent<HingeJoint2D>().useMotor=false;
	}
	
	void MakeDestroy ()
	{
		// The first child of this object is destroyed along with the ticket.
		Destroy(gameObject.transform.GetChild(0).gameObject);
				
		GameObject.Find("LevelMain").GetComponent<LevelAudio>().PlaySound("audioHeart");
		levelMainScript.DestroyWithParticle(ticket, "ParticleShinyBig", true);
	}
	
	IEnumerator DestroyAllObject ()
	{
		GetComponent<BoxCollider2D>().enabled=false;
		// A ticket held by the player, whose parent is named ObjectCheckAction, is released
		// through PlayerAction and reparented here before the pull.
		if(ticket.transform.parent.name=="ObjectCheckAction"){
			ticket.transform.GetComponentInParent<PlayerAction>().MakeUnhold(ticket);	
			ticket.transform.parent=transform;
		}
		// The pull target is 0.4 units toward the side the ticket came from and 0.25 units up.
		float xDirection = ticket.transform.position.x<gameObject.transform.position.x ? -0.4f : 0.4f;
		Vector3 theScale = transform.localScale;
		// The x scale is mirrored during the pull and mirrored back 1 s after MakeDestroy.
		theScale.x *= -1;
		transform.localScale = theScale;
		for (int i=0; i<15; i++) 
		{
			ticket.GetComponent<Rigidbody2D>().velocity=Vector2.zero;
			// Each step covers 10% of the remaining distance, so 15 steps close about 79% (1 -
			// 0.9^15) of the gap. Velocity is zeroed on each step so physics does not fight the
			// move.
			ticket.transform.position = Vector3.Lerp(new Vector3(ticket.transform.position.x, ticket.transform.position.y, ticket.transform.position.z), new Vector3(transform.position.x+xDirection, transform.position.y+0.25f, transform.position.z), 0.1f);
			yield return new WaitForSeconds(0.01f);
		}
		MakeDestroy ();
		yield return new WaitForSeconds(1f);
		theScale.x *= -1;
		transform.localScale = theScale;
	}
}
