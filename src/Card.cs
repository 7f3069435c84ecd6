/*
 * A collectible that circles its start point and has to be taken in sequence. Start moves it onto
 * its orbit and caches LevelMain's scripts, FixedUpdate spins it and swaps which sprite shows, and
 * OnTriggerEnter2D scores it only when the shared ApplicationData.itemOrder equals its cardOrder.
 * The card numbered 1 resets that shared counter when it starts, so the sequence begins again from
 * 1.
 */
using UnityEngine;

public class Card : MonoBehaviour {
	public int cardOrder = 1;
	public int itemPoint = 1;
	private bool isAddPoint;

	private Vector3 v;
	private Vector3 centerPosition;
	private float degreeSpeed = 160f;
	private float radiusX = 0.6f;
	private float radiusY = 0.6f;
	private LevelMain levelMainScript;
	private LevelAudio levelMainAudio;
	private SpriteRenderer mySp;
	private SpriteRenderer myChildSp;
	private int countRotate;
	private int nextFlip = 18;

	void Start () {
		if(cardOrder == 1)
			ApplicationData.itemOrder = 1;

		centerPosition = transform.position;
		transform.position = new Vector3 (centerPosition.x + radiusX, centerPosition.y + radiusY, centerPosition.z);
		v = transform.position - centerPosition;

		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
		mySp = GetComponent<SpriteRenderer> ();
		myChildSp = transform.GetChild (0).GetComponent<SpriteRenderer> ();
	}
	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "Player") {
			if(!isAddPoint) {
				// Taking a card out of sequence hurts the player instead of scoring. Taking it in
				// sequence advances the counter, so the card with cardOrder + 1 becomes the next
				// valid one.
				if(ApplicationData.itemOrder == cardOrder) {
					ApplicationData.itemOrder += 1;
					isAddPoint = true;
					levelMainAudio.PlaySound("audioItem");
					levelMainScript.MakeItemPoint(itemPoint);
					levelMainScript.DestroyWithParticle(this.gameObject,"ParticleShiny",true);
				} else {
					other.GetComponent<PlayerHealth>().CollisonEnterStay(this.gameObject.GetComponent<Collider2D>(),true);
				}
			}
		}
	}
	void FixedUpdate () {
		// The offset is turned about Z by 160 degrees per second, so the card orbits
		// centerPosition at a distance of sqrt(0.6² + 0.6²), about 0.85.
		v = Quaternion.AngleAxis (degreeSpeed * Time.deltaTime, Vector3.forward) * v;
		transform.position = centerPosition + v;
		transform.Rotate(new Vector3(0,5,0));
		countRotate += 1;
		// At 5 degrees about Y per step, the first flip after 18 steps comes at 90 degrees, when
		// the card is edge-on. Each later flip after 36 steps comes 180 degrees on, edge-on again,
		// so the face and the child sprite swap where the change is hidden.
		if(countRotate >= nextFlip) {
			myChildSp.enabled = !myChildSp.enabled;
			mySp.enabled = !mySp.enabled;
			nextFlip = 36;
			countRotate = 0;
		}
	}
}
