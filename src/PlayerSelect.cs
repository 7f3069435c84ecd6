/*
 * Drives the lobby's character picker: each child of this panel is a button whose 1-based position
 * is the character number saved under PlayerModelSelect, and a separate toggle saves 99 for
 * random. Selected entries show white and unselected ones grey. The random toggle doubles as a
 * state marker: non-interactable and white while random is chosen, clickable and grey otherwise.
 * Outside game version 3 the toggle is hidden, and choosing any character but the first loads a
 * demo scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelect : MonoBehaviour 
{
	private Transform PanelPlayerSelect;
	private int currentPlayerModelSelect;

	public GameObject toggleRandomCharacter;
	private LobbyMain lobbyMain;

	// Use this for initialization
	void Start () 
	{
		if (lobbyMain == null)
		{
			lobbyMain = GameObject.Find("LobbyMain").GetComponent<LobbyMain>();
		}

        // A missing key reads as 0, which falls back to character 1.
        if (PlayerPrefs.GetInt("PlayerModelSelect") != 0)
		{
			currentPlayerModelSelect = PlayerPrefs.GetInt("PlayerModelSelect");
		}
		else
		{
			currentPlayerModelSelect = 1;
		}

        if (ApplicationData.gameVersion != 3)
        {
            toggleRandomCharacter.SetActive(false);
        }
		else
		{
			if (currentPlayerModelSelect != 99)
			{
                toggleRandomCharacter.GetComponent<Button>().interactable = true;
				toggleRandomCharacter.transform.Find("Text").gameObject.GetComponent<Text>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
				toggleRandomCharacter.transform.Find("Image").gameObject.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
			else
			{
				toggleRandomCharacter.GetComponent<Button>().interactable = false;
                toggleRandomCharacter.transform.Find("Text").gameObject.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
				toggleRandomCharacter.transform.Find("Image").gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			}
		}

		PanelPlayerSelect = this.transform;
		int loop = 0;
		foreach(Transform child in PanelPlayerSelect)
		{
			loop++;
			// Copied each iteration because loop is declared outside the foreach; capturing it
			// directly would give every listener its final value.
			int loopClosure = loop;  //button
            // A saved 99 matches no child, so all of them start grey.
            if (currentPlayerModelSelect != loop)
            {
				child.gameObject.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
            }

			child.gameObject.GetComponent<Button>().onClick.AddListener(() => 
			{
				SavePlayerSelect(loopClosure);
			});
		}

	}

	void SavePlayerSelect(int buttonIndex)  //select
	{
		lobbyMain.PlaySound("audioClick");

		// Saved before the version check, so the choice stays stored even when the demo scene is
		// loaded.
		PlayerPrefs.SetInt("PlayerModelSelect", buttonIndex);

		int loop = 0;
		foreach(Transform child in PanelPlayerSelect)
		{
			loop++;
			if (buttonIndex != loop)
			{
				child.gameObject.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
			else
			{
				child.gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			}
		}

        if (ApplicationData.gameVersion != 3)
        {
            if (buttonIndex != 1)  //only character 1
            {
                ApplicationData.numPointForWin = 0;
                ApplicationData.currentLevelTextIntro = "In full version you can change character for play diferent ability.";
                ApplicationData.GoToScene("LevelDemo");
            }
        }
		else
		{
			// Picking a fixed character makes random selectable again.
			toggleRandomCharacter.GetComponent<Button>().interactable = true;
			toggleRandomCharacter.transform.Find("Text").gameObject.GetComponent<Text>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
			toggleRandomCharacter.transform.Find("Image").gameObject.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
	}

	public void RandomPlayerSelect()  //select
	{
		lobbyMain.PlaySound("audioClick");

		// The click sound plays even when random is already chosen and nothing changes.
		if (toggleRandomCharacter.GetComponent<Button>().interactable == true)
		{

            PlayerPrefs.SetInt("PlayerModelSelect", 99);
            foreach(Transform child in PanelPlayerSelect)
            {
                child.gameObject.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
            }

			toggleRandomCharacter.transform.Find("Text").gameObject.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
			toggleRandomCharacter.transform.Find("Image").gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

			toggleRandomCharacter.GetComponent<Button>().interactable = false;
		}
	}
}
