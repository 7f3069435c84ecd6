/*
 * Drives the in-level pause and end-of-level panel. Awake derives the world and level from the
 * scene name and ApplicationData and finds the level's target win item; Start then builds the
 * objective UI from them. Cancel toggles pause by swapping canvases and Time.timeScale, and the
 * buttons go to the next level, restart or leave. In bonus mode the end panel also runs the
 * three-player rounds: it records scores in ApplicationData, picks the round winners and, after
 * round three, the overall winner. isClicked lets only one navigation happen per instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasPause : MonoBehaviour {
    public GameObject canvasHUD, canvasPause, canvasGamepad;
    private bool isPause;
    private bool isSceneEnd;
    private int currentWorld, currentLevel;
    private GameObject targetWinItem;
    private GameObject levelMain, textObjective, textLevel;
    private GameObject textObjectiveIndicator, panelObjective, buttonNext;
    /// <summary>
    /// Set by the first navigation button press and never cleared, so repeated clicks during a
    /// scene load do nothing.
    /// </summary>
    private bool isClicked;
    private int itemIndex;
    private string levelName;
    /// <summary>
    /// Counts Cancel presses that each come within one second of the previous one; timeLastEscape
    /// holds that deadline.
    /// </summary>
    private int countEscape;
    private float timeLastEscape;
    /// <summary>
    /// Removes the leading comma that builds up when the winner list starts with P2 or P3.
    /// </summary>
    private char[] trimChar = { ',' };

    void Awake () {
        if (canvasHUD == null) {
            canvasHUD = GameObject.Find("CanvasHUD");
        }
        if (canvasPause == null) {
            canvasPause = GameObject.Find("CanvasPause");
        }
        if (canvasGamepad == null) {
            canvasGamepad = GameObject.Find("CanvasGamePad");
        }
        levelName = SceneManager.GetActiveScene().name;
        currentLevel = ApplicationData.currentLevel;

        try	{
            // For a scene named "Level105_2", the characters from index 5 up to the underscore
            // give 105, and % 100 yields world 5. NexttLevel adds gameWorldBase back when it
            // builds scene names.
            currentWorld = int.Parse(levelName.Substring(5, levelName.IndexOf("_") - 5));
            currentWorld = currentWorld % 100;
            if (ApplicationData.currentLevel == 1) {
                // On entering a part fresh (level 1), the level comes from the part number. With 4
                // levels per part, "Level105_3" gives 1 + 4 * 2 = 9.
                currentLevel = 1 + (ApplicationData.numLevelInPartCurrentWorld * (int.Parse(levelName.Substring(levelName.IndexOf("_")+1)) -1));
                ApplicationData.currentLevel = currentLevel;
            } else {
                currentLevel = ApplicationData.currentLevel;
            }
            // If the path is missing, Find returns null and .gameObject throws; like a failed
            // int.Parse, that falls into the catch below.
            targetWinItem = GameObject.Find("AllLevel/Level" + currentLevel + "/WinItems").gameObject.transform.GetChild(0).gameObject;
            ApplicationData.currentWorld = currentWorld;
        }
        catch {
            currentWorld = ApplicationData.currentWorld;
            if (GameObject.Find("AllLevel/Level" + currentLevel + "/WinItems") != null) {
                targetWinItem = GameObject.Find("AllLevel/Level" + currentLevel + "/WinItems").gameObject.transform.GetChild(0).gameObject;
            } else {
                // itemIndex starts at 0 and is incremented before the check, so this scans Level1
                // through Level13 and keeps the first one that has WinItems.
                while (itemIndex <= 12) {
                    itemIndex++;
                    if(GameObject.Find("AllLevel/Level" + itemIndex + "/WinItems") != null) {
                        targetWinItem = GameObject.Find("AllLevel/Level" + itemIndex + "/WinItems").gameObject.transform.GetChild(0).gameObject;
                        currentLevel = itemIndex;
                        ApplicationData.currentLevel = currentLevel;
                        break;
                    }
                }
            }
        }
    }
    
    void Start() {
        textObjectiveIndicator = GameObject.Find("TextObjectiveIndicator");
        levelMain = GameObject.Find("LevelMain");
        textLevel = GameObject.Find("TextLevel");
        panelObjective = GameObject.Find("PanelObjective");
        textObjective = GameObject.Find("TextObjective");
        buttonNext = GameObject.Find("ButtonNext");
        buttonNext.SetActive(false);
        MakeObjectiveImage();
        
        canvasHUD.SetActive(true);
        if (canvasGamepad != null) {
            canvasGamepad.SetActive(true);
        }
        canvasPause.SetActive(false);
        StartObjectiveShow();
    }

    void Update() {
        if (Input.GetButtonDown("Cancel")) {
            // The first press resets the count, and each press within one second of the previous
            // one adds one. Six quick presses reach 5 and quit; the earlier ones still toggle
            // pause.
            if (Time.time < timeLastEscape) {
                countEscape++;
                if (countEscape >= 5) {
                    QuitLevel();                    
                    return;
                }
            }
            else {
                countEscape = 0;
            }
            timeLastEscape = Time.time + 1.0f;
            if (isPause == false) {
                MakePause();
            } else {
                MakePlay();
            }
        }
    }

    public void NexttLevel() {
        if (isClicked == false) {
            isClicked = true;
            levelMain.GetComponent<LevelAudio>().PlaySound("audioClick");
            MakePlay();
            if (ApplicationData.gameType == "bonus") {
                ApplicationData.GoToScene(levelName);
            } else {
                // At the world's last level it goes to part 1 of the next world. Otherwise the
                // level number advances and the part is ceil(level / levels per part): with 4 per
                // part, level 5 loads part ceil(5/4) = 2.
                if (ApplicationData.currentLevel == ApplicationData.numLevelCurrentWorld) {
                    // finish world
                    ApplicationData.currentLevel = 1;
                    ApplicationData.GoToScene("Level" + (ApplicationData.gameWorldBase + currentWorld + 1) + "_1");
                } else {
                    // next level
                    ApplicationData.currentLevel++;
                    ApplicationData.GoToScene("Level" + (ApplicationData.gameWorldBase + currentWorld) + "_" + Mathf.Ceil((float)ApplicationData.currentLevel / ApplicationData.numLevelInPartCurrentWorld));
                }
                levelMain.GetComponent<LevelAudio>().FadeOutAudio(1.0f);
            }
        }
    }

    public void RestartLevel() {
        if (isClicked == false) {
            isClicked = true;
            levelMain.GetComponent<LevelAudio>().PlaySound("audioClick");
            MakePlay();
            if (ApplicationData.gameType == "bonus") {
                // A bonus restart resets the whole match to round 1 and player 1 with empty score,
                // win and winner-text arrays.
                ApplicationData.haveCutScene = true;
                ApplicationData.roundTime = 1;
                ApplicationData.playerTime = 1;
                ApplicationData.currentPlayerChar = ApplicationData.playerCharSelects[1];
                // Indexed [round, player] with rounds and players 1 to 3; index 0 is unused.
                ApplicationData.roundPlayerPoints = new int[4,4];
                ApplicationData.roundPlayerWins = new int[10];
                ApplicationData.roundPlayerWinTexts = new string[4];
                ApplicationData.GoToScene(levelName);
            } else {
                ApplicationData.GoToScene(levelName);
                levelMain.GetComponent<LevelAudio>().FadeOutAudio(1.0f);
            }
        }
    }

    public void QuitLevel() {
        if (isClicked == false) {
            isClicked = true;
            levelMain.GetComponent<LevelAudio>().PlaySound("audioClick");
            ApplicationData.haveCutScene = true;
            MakePlay();
            if (ApplicationData.gameType == "bonus") {
                ApplicationData.GoToScene("Bonus");
            } else {
                ApplicationData.GoToScene("Lobby");
            }
            levelMain.GetComponent<LevelAudio>().FadeOutAudio(1.0f);
        }
    }

    public void MakePause() {
        // Once the end panel is showing, Cancel no longer pauses.
        if (isSceneEnd == false) {        
            isPause = true;
            levelMain.GetComponent<LevelAudio>().PlaySound("audioClick");
            canvasPause.SetActive(true);
            canvasHUD.SetActive(false);
            if (canvasGamepad != null) {            
                canvasGamepad.SetActive(false);
            }
            MakeObjectiveShow();
			// A timeScale of 0 stops physics and scaled-time waits until MakePlay restores it to
			// 1.
			Time.timeScale = 0;
        }
    }

    /// <summary>
    /// With health at 0 or less, a normal level shows no Next button.
    /// </summary>
    public void MakeEndSceneNav(int health = 1) {
        isSceneEnd = true;
        canvasPause.SetActive(true);
        if (canvasGamepad != null) {        
            canvasGamepad.SetActive(false);
        }
        if (panelObjective != null) {
            // canvasPause was activated just above, which matters because GameObject.Find skips
            // inactive objects.
            GameObject.Find("ButtonResume").SetActive(false);
            if (ApplicationData.gameType == "bonus") {
                ApplicationData.haveCutScene = false;
                MakeScoreHistory();
                // The last player has finished this round, so the round result is shown. Before
                // round 3 it moves on to the next round and back to player 1.
                if (ApplicationData.playerTime == ApplicationData.lastPlayer) {
                    if (ApplicationData.roundTime < 3) {
                        buttonNext.SetActive(true);
                        textObjective.GetComponent<Text>().text = "ROUND " + ApplicationData.roundTime + " : " + ApplicationData.roundPlayerWinTexts[ApplicationData.roundTime] + " WIN";
                        ApplicationData.roundTime++;
                        ApplicationData.playerTime = 1;
                        ApplicationData.currentPlayerChar = ApplicationData.playerCharSelects[1];
                    } else {
                        int[] roundWin = new int[4];
                        // roundPlayerWins stores p at index (round - 1) * 3 + p when player p won
                        // that round, and 0 elsewhere, so counting the values gives wins per
                        // player. For example, P2 winning rounds 1 and 3 and P1 winning round 2
                        // gives roundWin[1] = 1 and roundWin[2] = 2, so the text is "P2"; ties
                        // list every leader.
                        foreach (int itemRoundWin in ApplicationData.roundPlayerWins) {
                            roundWin[itemRoundWin]++;
                        }
                        string winText = string.Empty;
                        if (roundWin[1] >= roundWin[2] && roundWin[1] >= roundWin[3]) {
                            winText += "P1";
                        }
                        if (roundWin[2] >= roundWin[1] && roundWin[2] >= roundWin[3]) {
                            winText += ",P2";
                        }
                        if (roundWin[3] >= roundWin[1] && roundWin[3] >= roundWin[2]) {
                            winText += ",P3";
                        }
                        winText = winText.TrimStart(trimChar);
                        textObjective.GetComponent<Text>().text = "ALL 3 ROUNDS\nTHE WINNER IS " + winText;
                    }
                } else {
                    buttonNext.SetActive(true);
                    // Picks the next player after the current one who has a nonzero character
                    // selection; if there is none, playerTime stays unchanged.
                    for (int i = ApplicationData.playerTime + 1; i <= 3; i++) {
                        if (ApplicationData.playerCharSelects[i] != 0) {
                            ApplicationData.playerTime = i;
                            ApplicationData.currentPlayerChar = ApplicationData.playerCharSelects[i];
                            break;
                        }
                    }
                    textObjective.GetComponent<Text>().text = "NEXT PLAYER GO!";
                }
            } else {
                panelObjective.SetActive(false);
                if (health > 0) {
                        // full version
                    if (ApplicationData.gameVersion > 1) {
                        // The full game always offers Next before the last two levels of a world.
                        // For those two, the world's star count must reach requireStarBossLevel +
                        // currentWorld.
                        if (currentLevel < ApplicationData.numLevelCurrentWorld - 1 || ApplicationData.numStarCurrentWorld >= ApplicationData.requireStarBossLevel + currentWorld) {
                            buttonNext.SetActive(true);
                        }
                    } else if (currentWorld < ApplicationData.allWorldInGame || currentLevel < ApplicationData.numLevelCurrentWorld) {
                        // trial version
                        buttonNext.SetActive(true);
                    } else {
                        panelObjective.SetActive(true);
                        MakeObjectiveShow();
                        textObjective.GetComponent<Text>().text = "Demo Version was complete.";
                        RectTransform textObjectiveTransf = textObjective.GetComponent<RectTransform>();
                        textObjectiveTransf.localScale = textObjectiveTransf.localScale * 0.8f;
                        textObjective.GetComponent<Text>().text = "If you like the game please support us by purchasing the full game.";
                        textObjective.GetComponent<Text>().resizeTextForBestFit = true;
                    }
                }
            }
        }
    }
    
    void MakeScoreHistory() {
        // The history restarts at round 1, player 1, and each player 1 opens a new round line.
        // This gives text such as "SCORE\nROUND 1   P1=5  P2=3  [P1 WIN]".
        if (ApplicationData.roundTime == 1 && ApplicationData.playerTime == 1) {
            ApplicationData.scoreHistory = "SCORE";
        }
        if (ApplicationData.playerTime == 1) {
            ApplicationData.scoreHistory += "\nROUND " + ApplicationData.roundTime + " ";
        }
        ApplicationData.scoreHistory += "  P" + ApplicationData.playerTime + "=" + ApplicationData.roundPlayerPoints[ApplicationData.roundTime, ApplicationData.playerTime];
        if (ApplicationData.playerTime == ApplicationData.lastPlayer) {
            
            string roundWinText = string.Empty;
            // The base index for this round's entries: round 2 writes to indices 4 to 6.
            int sumCurrentRoundWins = (ApplicationData.roundTime - 1) * 3;
            int p1Points = ApplicationData.roundPlayerPoints[ApplicationData.roundTime, 1];
            int p2Points = ApplicationData.roundPlayerPoints[ApplicationData.roundTime, 2];
            int p3Points = ApplicationData.roundPlayerPoints[ApplicationData.roundTime, 3];
            // A player counts only if allPlayer contains "[n]" for them and their score ties or
            // beats the others, so tied players all win the round.
            if (ApplicationData.allPlayer.IndexOf("[1]") != -1 && p1Points >= p2Points && p1Points >= p3Points) {
                roundWinText = "P1";
                ApplicationData.roundPlayerWins[sumCurrentRoundWins + 1] = 1;
            }
            if (ApplicationData.allPlayer.IndexOf("[2]") != -1 && p2Points >= p1Points && p2Points >= p3Points) {
                roundWinText += ",P2";
                ApplicationData.roundPlayerWins[sumCurrentRoundWins + 2] = 2;
            }
            if (ApplicationData.allPlayer.IndexOf("[3]") != -1 && p3Points >= p2Points && p3Points >= p1Points) {
                roundWinText += ",P3";
                ApplicationData.roundPlayerWins[sumCurrentRoundWins + 3] = 3;
            }
            
            ApplicationData.roundPlayerWinTexts[ApplicationData.roundTime] = roundWinText.TrimStart(trimChar);
            ApplicationData.scoreHistory += "  [" + ApplicationData.roundPlayerWinTexts[ApplicationData.roundTime] + " WIN]";
        }
        textObjective.GetComponent<Text>().fontSize = 50;
        textObjectiveIndicator.GetComponent<Text>().fontSize = 32;
        textObjectiveIndicator.GetComponent<Text>().text = ApplicationData.scoreHistory;
    }

    void MakeObjectiveImage() {
        if (targetWinItem != null) {
            GameObject imageObjective = GameObject.Find("ImageObjective");
            imageObjective.GetComponent<Image>().sprite = targetWinItem.GetComponent<SpriteRenderer>().sprite;
            imageObjective.GetComponent<Image>().SetNativeSize();
            if (targetWinItem.GetComponent<Flash>() != null) {            
                imageObjective.GetComponent<Image>().color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
            }

            // After SetNativeSize the rect holds the sprite's native size. winRateImage is
            // width/height, and winRateToCheck is its inverse.
            float winRateImage = (imageObjective.GetComponent<RectTransform>().rect.width / imageObjective.GetComponent<RectTransform>().rect.height);
            float winRateToCheck = (GameObject.Find("ImageObjective").GetComponent<RectTransform>().rect.height / GameObject.Find("ImageObjective").GetComponent<RectTransform>().rect.width);

            // The longer side is fitted to 150 with the shape kept. A 100x200 sprite gives rate
            // 0.5 and 75x150; a 300x100 sprite gives 150x50.
            if (winRateImage < 1) {
                imageObjective.GetComponent<RectTransform>().sizeDelta = new Vector2(150 * winRateImage, 150);
            } else {
                imageObjective.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 150 * winRateToCheck);
            }
        }
    }

    void StartObjectiveShow() {
        if (ApplicationData.gameType == "bonus") {
            textLevel.GetComponent<Text>().text = "ROUND " + ApplicationData.roundTime;
            textObjective.GetComponent<Text>().text = ApplicationData.currentLevelTextIntro;
            textObjectiveIndicator.GetComponent<Text>().fontSize = 48;
        } else {
            textObjective.GetComponent<Text>().text = ApplicationData.currentLevelTextIntro;
            // This shows text such as "LEVEL 5 - 9", using the world number with the base removed.
            textLevel.GetComponent<Text>().text = "LEVEL " + currentWorld + " - " + ApplicationData.currentLevel;
        }
    }
    
    void MakeObjectiveShow() {
        // When the level has a point target, progress shows as current/target, such as "3/6", or
        // as the bonus player's score. Otherwise the panel switches to its demo texts.
        if (ApplicationData.numPointForWin > 0) {
            if (ApplicationData.gameType == "bonus") {
                textObjectiveIndicator.GetComponent<Text>().text = "PLAYER " + ApplicationData.playerTime + "\nSCORE " + ApplicationData.currentNumPointForWin;
            } else {
                textObjectiveIndicator.GetComponent<Text>().text = ApplicationData.currentNumPointForWin + "/" + ApplicationData.numPointForWin;
            }
        } else {
            textObjective.GetComponent<Text>().text = "Let 's Try";
            if (ApplicationData.currentLevelTextIntro != string.Empty) {
                textObjectiveIndicator.GetComponent<Text>().text = ApplicationData.currentLevelTextIntro;
                RectTransform textObjectiveTransf = textObjectiveIndicator.GetComponent<RectTransform>();
                // The intro text is shown at 0.8 scale, however often the game is paused.
                textObjectiveTransf.localScale = Vector3.one * 0.8f;
                textObjectiveIndicator.GetComponent<Text>().resizeTextForBestFit = true;
            } else {
                textObjectiveIndicator.GetComponent<Text>().text = "DEMO";
            }
            textLevel.GetComponent<Text>().text = "DEMO LEVEL";
        }
    }
    
    public void MakePlay() {
        isPause = false;
        // Resume, and every navigation path through here, plays the click sound and restores the
        // HUD and gamepad canvases.
        levelMain.GetComponent<LevelAudio>().PlaySound("audioClick");
        canvasPause.SetActive(false);
        canvasHUD.SetActive(true);
        if (canvasGamepad != null) {        
            canvasGamepad.SetActive(true);
        }
		Time.timeScale = 1;
    }
}
