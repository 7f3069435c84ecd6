/*
 * Sets up the lobby. Awake marks the game as adventure, derives the game version from the number
 * of build scenes, and either clears or defaults the weather and player model choices. Start
 * resets the test and cut-scene flags and applies stored mute settings. Update returns to Home on
 * Cancel, and PlaySound plays named effect clips.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyMain : MonoBehaviour
{
    public AudioSource audioMain;
    public AudioSource audioEffect;
    public AudioClip audioSpawn;
    public AudioClip audioItem;
    public AudioClip audioClick;
    public GameObject panelConfirm;
    private void Awake()
    {
        ApplicationData.SetGameEpisode();
        ApplicationData.gameType = "adventure";

        // Fewer than 15 build scenes means version 1 with one world. Otherwise the version is 3
        // and allWorldInGame is left as it is.
        if (UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings < 15)
        {
            ApplicationData.gameVersion = 1;
            ApplicationData.allWorldInGame = 1;
        }
        else
        {
            ApplicationData.gameVersion = 3;
        }

        if (ApplicationData.gameVersion < 3)
        {
            PlayerPrefs.DeleteKey("WeatherSelect");
            PlayerPrefs.DeleteKey("PlayerModelSelect");
        }
        else
        {
            // 0 means the key is missing; defaulting to 1 gives LevelMain a stored choice to read.
            if (PlayerPrefs.GetInt("PlayerModelSelect") == 0)
            {
                PlayerPrefs.SetInt("PlayerModelSelect", 1);
            }
            if (PlayerPrefs.GetInt("WeatherSelect") == 0)
            {
                PlayerPrefs.SetInt("WeatherSelect", 1);
            }
        }
    }
    void Start()
    {
        ApplicationData.isInTestMode = false;
        ApplicationData.haveCutScene = true;
        ApplicationData.ScreenCover("up");


        // A stored value of 2 means muted; any other value leaves the source as it is.
        if (PlayerPrefs.GetInt("MuteSoundMain") == 2)
        {
            audioMain.mute = true;
        }
        if (PlayerPrefs.GetInt("MuteSoundEffect") == 2)
        {
            audioEffect.mute = true;
        }
    }
    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {

            PlaySound("audioClick");
            ApplicationData.GoToScene("Home");

        }
    }
    public AudioClip SelectSound(string whatSound)
    {
        switch (whatSound)
        {
            case "audioSpawn":
                return audioSpawn;
            case "audioItem":
                return audioItem;
            case "audioClick":
                return audioClick;
            default:
                // Unknown names fall back to the click sound, so PlaySound always has a clip.
                return audioClick;
        }
    }
    public void PlaySound(string whatSound)
    {
        audioEffect.PlayOneShot(SelectSound(whatSound));
    }
}
