/*
 * Lets the player drag, resize, hide and reset the on-screen gamepad, saving every change to
 * PlayerPrefs at once. Each control's position is stored under its own GameObject name, the canvas
 * scale under GamePadScaler, and the hidden state by whether NoTouchGamePad exists. GetMarginMove
 * must be called at drag start and before MovePosition.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchAdjustment : MonoBehaviour {

	public GameObject canvasGamePad;
	private Vector3 marginPoint;
	/// <summary>
	/// scaleFactor moves in 0.2 steps between these bounds. The bound is checked before each step,
	/// so the value can overshoot by less than 0.2, for example 3.4 becoming 3.6.
	/// </summary>
	private float maxSize=3.5f;
	private float minSize=1f;

	void Start () {
		if(canvasGamePad==null){
			canvasGamePad=GameObject.Find("CanvasGamePad");
		}
	}

	/// <summary>
	/// This deletes the saved position of every direct child of the canvas plus the scale, then
	/// reloads the Touch scene.
	/// </summary>
	public void ResetPosition(){
		foreach(Transform child in canvasGamePad.transform){
			PlayerPrefs.DeleteKey(child.name);
		}
		if(PlayerPrefs.HasKey("GamePadScaler")){
			PlayerPrefs.DeleteKey("GamePadScaler");
		}
		PlayerPrefs.Save();
		ApplicationData.GoToScene("Touch");
	}

	public void SavePostion(){
		// Invariant culture keeps the decimal separator a dot, so the comma-separated x,y,z string
		// stays unambiguous.
		PlayerPrefs.SetString(gameObject.name, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", transform.position.x, transform.position.y, transform.position.z));
		PlayerPrefs.Save();
	}

	public void GetMarginMove(){
		Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z);
		// Storing the pointer's offset from the control lets the drag keep that offset instead of
		// snapping the control to the pointer.
		marginPoint=mousePos-transform.position;
	}

	public void MovePosition(){
		Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z);
		transform.position=mousePos-marginPoint;
	}

	public void Expand(){
		if(canvasGamePad.GetComponent<CanvasScaler>().scaleFactor < maxSize){
			canvasGamePad.GetComponent<CanvasScaler>().scaleFactor+=0.2f;
			PlayerPrefs.SetFloat("GamePadScaler", canvasGamePad.GetComponent<CanvasScaler>().scaleFactor);
			PlayerPrefs.Save();
		}
	}

	public void Reduct(){
		if(canvasGamePad.GetComponent<CanvasScaler>().scaleFactor > minSize){
			canvasGamePad.GetComponent<CanvasScaler>().scaleFactor-=0.2f;
			PlayerPrefs.SetFloat("GamePadScaler", canvasGamePad.GetComponent<CanvasScaler>().scaleFactor);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// This toggles the gamepad: if NoTouchGamePad exists it is removed and the pad is shown;
	/// otherwise the key is set and the pad is hidden. The label updates only if it is found.
	/// </summary>
	public void Hide(){
		if(PlayerPrefs.HasKey("NoTouchGamePad")){
			PlayerPrefs.DeleteKey("NoTouchGamePad");
			canvasGamePad.SetActive(true);
			GameObject textShowHide=GameObject.Find("TextShowHide");
			if(textShowHide!=null){
				textShowHide.GetComponent<Text>().text="HIDE";
			}
		}
		else{
			PlayerPrefs.SetInt("NoTouchGamePad", 1);
			canvasGamePad.SetActive(false);
			GameObject textShowHide=GameObject.Find("TextShowHide");
			if(textShowHide!=null){
				textShowHide.GetComponent<Text>().text="SHOW";
			}
		}
		PlayerPrefs.Save();
	}
}
