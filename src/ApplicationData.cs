/*
 * Holds game-wide settings and per-session state as static fields that scene scripts share, plus
 * helpers for scene changes, the screen cover and the saved volume. SetGameEpisode picks a
 * world-number offset from the build's product name and derives how many worlds exist. GoToScene
 * latches isGo and asks ScreenCover for a "down" cover carrying a "LoadScene" command, so a scene
 * load is handed to the cover object instead of happening directly.
 */
using UnityEngine;
using UnityEngine.UI;
public class ApplicationData : MonoBehaviour {

	public static int gameVersion=3;
	public static int gameWorldBase=0;
	public static string gameType="adventure";
	public static bool isInTestMode=true;
	public static float cameraSizeForScope=6f;
	public static int requireStarBossLevel=20;
	public static int itemOrder=1;
	public static bool isShowItemInGiftBox=false;
	public static int healthBeforeWarp;
	public static bool haveCutScene=true;
	public static int numStarCurrentWorld=0;
	public static int numLevelCurrentWorld=12;
	public static int numLevelInPartCurrentWorld=4;
	public static int currentLevel=1;
	public static int currentWorld=1;
	public static int numPointForWin=0;
	public static int currentNumPointForWin=0;
	public static string currentLevelTextIntro=string.Empty;
	public static bool isScope=false;
	public static bool isRollerRailEnable=false;
	public static bool isSkyLiftEnable=false;
	public static bool isBubbleHerricaneEnable=false;
	public static bool isRotatingPlatformEnable=false;
	public static bool isFerrisWheelEnable=false;
	public static bool isInvisibleBlockEnable=false;
	public static bool isSkySwingEnable=false;
	public static int playerModelSelect=1;
	public static bool isDoubleJumpAble=true;
	public static bool isMoveStoneAble=false;
	public static float walkOnRopeLenght=0.2f;
	public static bool isTrowBigObjectAble=false;
	public static int itemDirectionX=1;
	public static float nextTimeItemArmy=Time.time;
	public static float nextTimeBoxBreak=Time.time;
	public static int numberPlayer=1;
	public static int lastPlayer=1;
	public static string scoreHistory=string.Empty;
	public static string allPlayer=string.Empty;
	public static int roundTime=1;
	public static int playerTime=1;
	public static int currentPlayerChar=1;
	public static int[] playerCharSelects={0,0,0,0};
	public static int[,] roundPlayerPoints=new int[4,4];
	public static int[] roundPlayerWins=new int[10];
	public static string[] roundPlayerWinTexts=new string[4];
	public static bool isGo=false;
	public static int allWorldInGame=5;

	/// <summary>
	/// Maps the product name to a base offset in steps of 100, then sets allWorldInGame from that
	/// base: 5 for base 0 and 2 for any other base. For example, an unmatched name gives base 0 and
	/// 5 worlds. A gameVersion of 1 overrides either result to a single world, so the result
	/// depends on gameVersion at the time of the call.
	/// </summary>
	public static void SetGameEpisode(){
		switch (Application.productName) {
		case "ClownLand Adventure":
			gameWorldBase = 0;
			break;
		case "ClownLand Special A":
			gameWorldBase = 100;
			break;
		case "ClownLand Special B":
			gameWorldBase = 200;
			break;
		case "ClownLand Special C":
			gameWorldBase = 300;
			break;
		case "ClownLand Special Complete":
			gameWorldBase = 400;
			break;
		default:
			gameWorldBase = 0;
			break;
		}
		switch (gameWorldBase) {
		case 0:
			allWorldInGame=5;
			break;
		case 100:
			allWorldInGame=2;
			break;
		default:
			allWorldInGame=2;
			break;
		}
		if (gameVersion == 1) allWorldInGame = 1;
	}



	/// <summary>
	/// Once isGo is true, further calls do nothing, which keeps a double click from starting two
	/// transitions. The target travels as the text "LoadScene " followed by the scene name.
	/// </summary>
	public static void GoToScene(string where){
		if (isGo==false) {
			isGo=true;
			ApplicationData.ScreenCover("down","LoadScene "+where);
		}
	}
	
	public static void ScreenCover(string upOrDown, string doAfter=""){
		// A new cover is created from Resources only when GameObject.Find locates no object named
		// CanvasCover. The new cover receives the direction and the follow-up command through its
		// CanvasCover component.
		if (GameObject.Find ("CanvasCover")==null) {
			GameObject cloneCanvas=Instantiate(Resources.Load("CanvasCover") as GameObject,Vector2.zero,Quaternion.identity);
			cloneCanvas.GetComponent<CanvasCover>().doAfterFinish=doAfter;
			cloneCanvas.GetComponent<CanvasCover>().upOrDown=upOrDown;

		}
	}

	public static void SetAudioVolumn(){
		// Without a saved value, the listener volume is left as it is.
		if (PlayerPrefs.HasKey ("AudioMainVolumn")) {
			AudioListener.volume=PlayerPrefs.GetFloat("AudioMainVolumn");
		}
	}
}
