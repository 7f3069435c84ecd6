/*
 * Runs the lobby's weather picker and stores the choice in PlayerPrefs under "WeatherSelect": 1 to
 * 3 for the child buttons in order, and 99 for random. Start reads the stored value, sets the
 * label, dims the unselected children and gives each child button a click handler that passes its
 * 1-based position to SaveWeatherSelect. The selected item is drawn white and the others gray. The
 * random toggle stays non-interactable while random is the current choice, and picking any child
 * button makes it interactable again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WeatherSelect : MonoBehaviour {
	Transform PanelWeatherSelect;
	public GameObject toggleRandomWeather;
	int currentWeatherModelSelect;
	LobbyMain lobbyMain;
	Text textWeather;

	// Use this for initialization
	void Start () {

		// The reference can be assigned before Start runs; otherwise it is looked up by object
		// name.
		if(lobbyMain==null)
			lobbyMain = GameObject.Find("LobbyMain").GetComponent<LobbyMain>();	

		textWeather = GameObject.Find("TextWeather").GetComponent<Text>();

		//Get current weather select
		currentWeatherModelSelect = (PlayerPrefs.GetInt ("WeatherSelect") != 0) ? PlayerPrefs.GetInt ("WeatherSelect") : 1;

		//Only version 3 can use random weather
		if (ApplicationData.gameVersion != 3) {
			toggleRandomWeather.SetActive (false);
		} else {
			// A non-interactable, white toggle marks random as the current choice; an
			// interactable, gray toggle means a fixed weather is chosen.
			if (currentWeatherModelSelect != 99) {
				toggleRandomWeather.GetComponent<Button>().interactable=true;

				toggleRandomWeather.transform.Find("Text").gameObject.GetComponent<Text>().color = new Color(0.5f,0.5f,0.5f,1f);
				toggleRandomWeather.transform.Find("Image").gameObject.GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1f);

			} else {
				toggleRandomWeather.GetComponent<Button>().interactable=false;

				toggleRandomWeather.transform.Find("Text").gameObject.GetComponent<Text>().color = new Color(1f,1f,1f,1f);
				toggleRandomWeather.transform.Find("Image").gameObject.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
			}

		}


		PanelWeatherSelect = transform;

		switch (currentWeatherModelSelect) {
		case 1:	textWeather.text = "IN A CLEARY DAY";break;
		case 2:	textWeather.text = "IN A RAINY DAY";	break;
		case 3:	textWeather.text = "IN A WINDY DAY";	break;
		case 99:textWeather.text = "IN RANDOM WEATHER";	break;
		}

		
		// i gives each child its 1-based position, so the first child is 1 (clear), matching the
		// stored values.
		int i=0;
		foreach(Transform t in PanelWeatherSelect){

			i++;
			// The lambda captures this per-iteration copy; capturing i, which is declared outside
			// the loop, would give every button its final value.
			int tempInt = i;

			// Only the other children are dimmed here; the matching child keeps the color it
			// already has.
			if(currentWeatherModelSelect != i)
				t.gameObject.GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1f);

			t.gameObject.GetComponent<Button>().onClick.AddListener(delegate {SaveWeatherSelect(tempInt);}); 

		}



		
	}
	
	void SaveWeatherSelect(int buttonIndex)
	{
		lobbyMain.PlaySound("audioClick");
		
		//Save to playerpref
		PlayerPrefs.SetInt("WeatherSelect", buttonIndex);	
		
		
		// Indexes above 3 have no case and leave the label unchanged.
		switch(buttonIndex){
		case 1:	textWeather.text = "IN A CLEARY DAY";break;
		case 2:	textWeather.text = "IN A RAINY DAY";	break;
		case 3:	textWeather.text = "IN A WINDY DAY";	break;
		}
		
		int i=0;
		foreach(Transform t in PanelWeatherSelect){
			
			i++;

			if(buttonIndex != i){
				t.gameObject.GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1f);
			} else {
				t.gameObject.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
			}

			
		}


		//In demo version, you can use only clear day weather
		if (ApplicationData.gameVersion != 3) {
			// The choice is saved above before this check, so a non-clear pick in the demo is
			// still stored when the scene changes to LevelDemo.
			if(buttonIndex != 1){
				ApplicationData.numPointForWin = 0;
				ApplicationData.currentLevelTextIntro = "In full version you can change the weather for diferent logical game play.";
				ApplicationData.GoToScene("LevelDemo");

			}

		} else {
			toggleRandomWeather.GetComponent<Button>().interactable=true;
			toggleRandomWeather.transform.Find("Text").gameObject.GetComponent<Text>().color = new Color(0.5f,0.5f,0.5f,1f);
			toggleRandomWeather.transform.Find("Image").gameObject.GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1f);
		}

	}

	public void RandomWeatherSelect(){
		
		lobbyMain.PlaySound("audioClick");

		// Random is already the current choice when the toggle is non-interactable, so a repeated
		// click does nothing beyond the sound.
		if (toggleRandomWeather.GetComponent<Button> ().interactable) {

			//Save to playerpref
			PlayerPrefs.SetInt ("WeatherSelect", 99);	

			foreach(Transform t in PanelWeatherSelect){
				t.gameObject.GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1f);
				
			}

			toggleRandomWeather.transform.Find("Text").gameObject.GetComponent<Text>().color = new Color(1f,1f,1f,1f);
			toggleRandomWeather.transform.Find("Image").gameObject.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
			toggleRandomWeather.GetComponent<Button>().interactable=false;

			textWeather.text = "IN RANDOM WEATHER";
		}
		
	}


}
