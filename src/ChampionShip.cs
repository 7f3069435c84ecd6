/*
 * Sets the shared game type to "bonus" in Awake, so it is in place before the scene's Start
 * methods run.
 */
using UnityEngine;
public class ChampionShip : MonoBehaviour {	
	void Awake () {
		ApplicationData.gameType = "bonus";
	}
}
