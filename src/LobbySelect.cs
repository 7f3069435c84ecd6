/*
 * Builds the level-select grid for one world and lets the player switch worlds or go back home.
 * Start restores the world from PlayerPrefs, falling back to ApplicationData and resetting to
 * world 1 when the value is past the last world, then calls ChangeWorld. ChangeWorld sets the land
 * label and the prev/next buttons, then calls FillList. FillList rebuilds one button per listLevel
 * entry, sets each button's lock state from saved progress, the star requirement and the cheat
 * key, and counts stars. It then writes the level and star counts back to ApplicationData. A click
 * on an unlocked button runs ShowConfirm, which fills in the shared confirm panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbySelect : MonoBehaviour
{
    /// <summary>
    /// Sprites for the level buttons, indexed by iButton in FillList, so valid indexes are 0 to 6.
    /// </summary>
    public Sprite[] buttonLevel = new Sprite[7];
    public List<ClassLevel> listLevel;
    public GameObject ButtonLobby;
    private bool isStarLock = true;
    private GameObject buttonNext, buttonPrev;
    /// <summary>
    /// Once goHome has run, this stays true, so later clicks cannot start a second scene load or
    /// fade.
    /// </summary>
    private bool isClicked = false;
    private bool isUnlockMode = false;
    private int numStarInWorld, currentWorld;
    private Transform PanelLevelSelect;
    private LobbyMain lobbyMain;
    /// <summary>
    /// requireStarBossLevel is rebuilt on each FillList call as
    /// ApplicationData.requireStarBossLevel plus the world number.
    /// </summary>
    private int numLevelCurrentWorld, requireStarBossLevel;
    private Text textLand;
    private Text textStar;
    private bool fadeFinish;
    private GameObject root;

    private void Start()
    {
        PanelLevelSelect = transform;
        lobbyMain = GameObject.Find("LobbyMain").GetComponent<LobbyMain>();
        textLand = GameObject.Find("TextLand").GetComponent<Text>();
        textStar = GameObject.Find("TextStar").GetComponent<Text>();
        buttonPrev = GameObject.Find("ButtonPrev");
        buttonNext = GameObject.Find("ButtonNext");

        // GetInt returns 0 for a missing key, so a fresh install falls back to
        // ApplicationData.currentWorld.
        currentWorld = (PlayerPrefs.GetInt("currentWorld") > 0) ? PlayerPrefs.GetInt("currentWorld") : ApplicationData.currentWorld;
        if (currentWorld > ApplicationData.allWorldInGame) {
            currentWorld = 1;
            ApplicationData.currentWorld = 1;
        }
        if (PlayerPrefs.HasKey("isCheatUnlock"))
        {
            isUnlockMode = true;
        }
        // The first ChangeWorld call builds the grid, so the buttons appear only after Start has
        // found the labels and the prev/next objects.
        ChangeWorld(currentWorld);
    }

    private void ChangeWorld(int numWorld)
    {
        // ApplicationData is written first because the prev/next checks below read it, not the
        // local field.
        ApplicationData.currentWorld = numWorld;
        currentWorld = numWorld;
        textLand.text = "LAND " + currentWorld;
        // FillList increments this once per entry, so it must start from 0 on every rebuild.
        numLevelCurrentWorld = 0;
        FillList();
        // Prev is enabled only above world 1, and Next only below allWorldInGame; a disabled
        // button's label is dimmed to 40% alpha.
        if (ApplicationData.currentWorld > 1) {
            buttonPrev.GetComponent<Button>().interactable = true;
            buttonPrev.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, 1);
        } else {
            buttonPrev.GetComponent<Button>().interactable = false;
            buttonPrev.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, .4f);
        }
        if (ApplicationData.currentWorld >= ApplicationData.allWorldInGame) {
            buttonNext.GetComponent<Button>().interactable = false;
            buttonNext.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, .4f);
        } else {
            buttonNext.GetComponent<Button>().interactable = true;
            buttonNext.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, 1);
        }
    }

    public void nextWorld()
    {
        lobbyMain.PlaySound("audioClick");
        ChangeWorld(currentWorld + 1);
    }

    public void prevWorld()
    {
        lobbyMain.PlaySound("audioClick");
        ChangeWorld(currentWorld - 1);
    }

    public void goHome()
    {
        // Only the first call loads Home and fades the music out.
        if (!isClicked) {
            isClicked = true;
            lobbyMain.PlaySound("audioClick");
            ApplicationData.GoToScene("Home");
            StartCoroutine(FadeSound("FadeOut"));
        }
    }

    void FillList()
    {
        numStarInWorld = 0;
        // For example, a base of 20 in world 3 gives 23 stars.
        requireStarBossLevel = ApplicationData.requireStarBossLevel + currentWorld;
        int iButton = 0;
        // The old buttons are destroyed before the new ones are added to the same panel.
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }
        foreach (ClassLevel level in listLevel) {
            numLevelCurrentWorld++;
            GameObject Button = Instantiate(ButtonLobby);
            // With gameWorldBase 0, 200 or any other value, the world number is the sprite index.
            // With base 100, world 2 uses sprite 0 and every other world uses sprite 6.
            switch (ApplicationData.gameWorldBase) {
                case 0:
                    iButton = currentWorld;
                    break;
                case 100:
                    switch (currentWorld) {
                        case 1:
                            iButton = 6;
                            break;
                        case 2:
                            iButton = 0;
                            break;
                        default:
                            iButton = 6;
                            break;
                    }
                    break;
                case 200:
                    iButton = currentWorld;
                    break;
                default:
                    iButton = currentWorld;
                    break;
            }
            Button.GetComponent<Image>().sprite = buttonLevel[iButton];
            LobbyButton buttonLevelInstance = Button.GetComponent<LobbyButton>();
            buttonLevelInstance.instanceTextLevel.text = numLevelCurrentWorld.ToString();
            // Stars are counted as the loop runs, so only stars from the levels before this one
            // count here. A button is star-locked only if those stars fall short and its index is
            // at least the level count saved by the previous fill. With 12 levels, only level 12
            // can be star-locked; it needs the stars from levels 1 to 11.
            isStarLock = (numStarInWorld < requireStarBossLevel && numLevelCurrentWorld >= ApplicationData.numLevelCurrentWorld) ? true : false;
            // A level unlocks if it is not star-locked and its saved "Level{world}-{n}" flag is 1,
            // if it is world 1 level 1, or if cheat mode is on and it is not star-locked.
            if ((!isStarLock && PlayerPrefs.GetInt("Level" + currentWorld.ToString() + "-" + buttonLevelInstance.instanceTextLevel.text) == 1) || (numLevelCurrentWorld == 1 && currentWorld == 1) || (isUnlockMode && !isStarLock)) {
                level.isUnLocked = 1;
                level.isInteractable = true;
                buttonLevelInstance.instanceImageLock.SetActive(false);
            } else {
                level.isUnLocked = 0;
                level.isInteractable = false;
                // A locked button shows no number. The star-cost badge appears only on the
                // star-locked last level.
                buttonLevelInstance.instanceTextLevel.text = string.Empty;
                buttonLevelInstance.instanceImageLock.SetActive(true);
                if (numLevelCurrentWorld == ApplicationData.numLevelCurrentWorld && isStarLock) {
                    buttonLevelInstance.instanceTextStarLock.text = "x" + requireStarBossLevel.ToString();
                    buttonLevelInstance.instanceImageStarLock.SetActive(true);
                }
                buttonLevelInstance.instancePanel.SetActive(false);
            }
            buttonLevelInstance.isUnlocked = level.isUnLocked;
            Button.GetComponent<Button>().interactable = level.isInteractable;
            // buttonLevelInstance is declared inside the loop, so each listener reads its own
            // button's label when clicked.
            Button.GetComponent<Button>().onClick.AddListener(() => { 
                ShowConfirm(buttonLevelInstance.instanceTextLevel.text); 
            });
            // The score keys use the label text, so they follow whatever the lock branch left in
            // it. With a score of 0, a locked button hides its flag and an unlocked one tints it
            // red.
            if (PlayerPrefs.GetInt("LevelScore" + currentWorld.ToString() + "-" + buttonLevelInstance.instanceTextLevel.text) == 0) {
                if (buttonLevelInstance.instanceImageLock.activeSelf) {
                    buttonLevelInstance.instanceImageFlag.SetActive(false);
                } else {
                    buttonLevelInstance.instanceImageFlag.GetComponent<RawImage>().color = new Color(.9f, .3f, .2f, 1f);
                }
            }
            // The thresholds add up: a score of 2 lights stars 1 and 2 and adds 2 to the world
            // total.
            if (PlayerPrefs.GetInt("LevelScore" + currentWorld.ToString() + "-" + buttonLevelInstance.instanceTextLevel.text) >= 1) {
                buttonLevelInstance.instanceImageStar1.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                numStarInWorld++;
            }
            if (PlayerPrefs.GetInt("LevelScore" + currentWorld.ToString() + "-" + buttonLevelInstance.instanceTextLevel.text) >= 2) {
                buttonLevelInstance.instanceImageStar2.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                numStarInWorld++;
            }
            if (PlayerPrefs.GetInt("LevelScore" + currentWorld.ToString() + "-" + buttonLevelInstance.instanceTextLevel.text) >= 3) {
                buttonLevelInstance.instanceImageStar3.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                numStarInWorld++;
            }
            Button.transform.SetParent(PanelLevelSelect);
        }
        textStar.text = numStarInWorld.ToString();
        // The next FillList reads this count to find which button can be star-locked.
        ApplicationData.numLevelCurrentWorld = numLevelCurrentWorld;
        ApplicationData.numStarCurrentWorld = numStarInWorld;
        SaveAll();
    }

    void SaveAll()
    {
        // This keeps the chosen world so the next visit's Start opens on it.
        PlayerPrefs.SetInt("currentWorld", currentWorld);
        PlayerPrefs.Save();
    }

    void ShowConfirm(string stringSceneNumber)
    {
        lobbyMain.PlaySound("audioClick");
        lobbyMain.panelConfirm.SetActive(true);
        // The confirm panel's objects are found by name, so they must exist in the scene once
        // panelConfirm is active.
        GameObject.Find("TextLevelConfirm").GetComponent<Text>().text = "LEVEL " + currentWorld + " - " + stringSceneNumber;
        GameObject.Find("PanelConfirmGo").GetComponent<ConfirmGo>().SetCurrentLevel(stringSceneNumber);
        if (PlayerPrefs.HasKey("LevelObjective" + currentWorld + "-" + stringSceneNumber)) {
            GameObject.Find("TextObjectiveConfirm").GetComponent<Text>().text = PlayerPrefs.GetString("LevelObjective" + currentWorld + "-" + stringSceneNumber);
        } else {
            // When no objective is saved, it is computed from the level number. int.Parse works
            // here because only unlocked buttons, which keep their numeric labels, can be clicked.
            GameObject.Find("TextObjectiveConfirm").GetComponent<Text>().text = LevelCondiotion.TextObjective(currentWorld, int.Parse(stringSceneNumber), ApplicationData.gameWorldBase);
        }
    }

    /// <summary>
    /// Each 0.1 s tick changes the volume by 0.1/1.5, about 0.067, so a full fade takes about 15
    /// ticks, roughly 1.5 s. A fade-out ends once the volume is at most 0.01 and then stops the
    /// source.
    /// </summary>
    IEnumerator FadeSound(string inOrOut)
    {
        float waitForSec = 0.1f;
        float lengthFadeSec = 1.5f;
        root = GameObject.Find("LobbyMain");
        fadeFinish = false;
        if (inOrOut == "FadeIn") root.GetComponent<AudioSource>().Play();
        while (!fadeFinish) {
            if (inOrOut == "FadeIn") {
                if (root.GetComponent<AudioSource>().volume < 1) {
                    root.GetComponent<AudioSource>().volume += waitForSec / lengthFadeSec;
                } else {
                    fadeFinish = true;
                }
            } else {
                if (root.GetComponent<AudioSource>().volume > 0.01f) {
                    root.GetComponent<AudioSource>().volume -= waitForSec / lengthFadeSec;
                } else {
                    fadeFinish = true;
                }
            }
            yield return new WaitForSeconds(waitForSec);
        }
        if (inOrOut == "FadeOut") root.GetComponent<AudioSource>().Stop();
    }


    /// <summary>
    /// Serializable so listLevel can be filled in the Inspector. Its length sets how many buttons
    /// are built.
    /// </summary>
    [System.Serializable]
    public class ClassLevel
    {
        /// <summary>
        /// 1 means unlocked and 0 means locked. The value is copied to LobbyButton.isUnlocked.
        /// </summary>
        public int isUnLocked;
        public bool isInteractable;
        public Button.ButtonClickedEvent OnClickEvent;
    }
}
