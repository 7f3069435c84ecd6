/*
 * Sets up a level scene as it loads. It reads the world and part numbers from the active scene's
 * name, picks the level being played, counts the points needed to win and fills ApplicationData's
 * objective text. Awake does the parsing and resets per-level values in ApplicationData, then
 * calls LevelCondition. LevelCondition looks up the objective through TextObjective and puts the
 * point total in place of its placeholder. Start later destroys the other numbered "Level"
 * objects, so Awake's lookup of the current level's WinItems happens before they are removed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelCondiotion : MonoBehaviour
{
    /// <summary>
    /// Set in the Inspector. When it is above zero and ApplicationData.isInTestMode is on, Awake
    /// forces it as the current level, and Start still removes the other level objects.
    /// </summary>
    public int testLevel;
    private int currentLevel;
    private int currentWorld;
    private int numLevelCurrentWorld;
    private string levelName;
    /// <summary>
    /// Hundreds part of the parsed world number, e.g. 100 for 101. It is static, so it is shared by
    /// all instances and keeps its old value when a later scene name fails to parse.
    /// </summary>
    private static int gameWorldBase;
    void Awake()
    {
        ApplicationData.SetGameEpisode();

        // Cached for Start, which loops from 1 up to this count.
        numLevelCurrentWorld = ApplicationData.numLevelCurrentWorld;

        //test level
        if (testLevel > 0 && ApplicationData.isInTestMode)
        {
            ApplicationData.currentLevel = testLevel;
        }

        levelName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        //get int number
        int index_start = levelName.IndexOfAny("0123456789".ToCharArray());

        try
        {
            // Reads the digits from the first digit up to the first underscore. For a name like
            // "World101_2" this gives 101, which splits into base 100 and world 1. A name with no
            // underscore also throws here.
            currentWorld = int.Parse(levelName.Substring(index_start, (levelName.IndexOf("_") - index_start)));
            gameWorldBase = currentWorld - currentWorld % 100;
            currentWorld = currentWorld % 100;
            ApplicationData.currentWorld = currentWorld;
        }
        catch
        {
            // Any parse failure ends Awake here. The resets and LevelCondition are skipped, and
            // currentLevel stays 0, but Start still runs.
            return;
        }

        ApplicationData.currentNumPointForWin = 0;
        ApplicationData.isShowItemInGiftBox = false;

        // Random sign, 1 or -1, with about even odds.
        ApplicationData.itemDirectionX = UnityEngine.Random.value >= 0.5 ? 1 : -1;

        // A stored level of 1 is read as the start of a scene part. The number after the
        // underscore picks the part, and each part spans numLevelInPartCurrentWorld levels. E.g.
        // suffix 3 with 4 levels per part gives 1 + 4 * 2 = 9. A suffix that is not a number
        // throws here, outside the try.
        if (ApplicationData.currentLevel == 1)
        {
            currentLevel = 1 + ApplicationData.numLevelInPartCurrentWorld * (int.Parse(levelName.Substring(levelName.IndexOf("_") + 1)) - 1);
            ApplicationData.currentLevel = currentLevel;
        }
        else
        {
            // Any other stored level, such as a forced test level, is used as is.
            currentLevel = ApplicationData.currentLevel;
        }

        LevelCondition();


    }

    // Use this for initialization
    void Start()
    {

        // The other levels are kept only in test mode with no testLevel set; then every level
        // object stays in the scene.
        if (!ApplicationData.isInTestMode || testLevel > 0)
        {
            for (int i = 1; i <= numLevelCurrentWorld; i++)
            {
                if (i != ApplicationData.currentLevel)
                {
                    // Compares against ApplicationData.currentLevel rather than the field. The two
                    // match after a full Awake.
                    Destroy(GameObject.Find("Level" + i));
                }
            }

        }

    }
    /// <summary>
    /// Builds the key from worldBase + world + "_" + level, e.g. base 100, world 1, level 3
    /// gives "101_3". A level passes the base of its own scene name, the Lobby its episode's.
    /// </summary>
    public static string TextObjective(int currentWorld, int currentLevel, int worldBase)
    {
        // + is evaluated left to right, so worldBase + currentWorld is integer addition done
        // before the string concatenation. Base 0 with world 2 and level 5 gives "2_5".
        switch (worldBase + currentWorld + "_" + currentLevel)
        {
            //world 1
            case "101_1":
                // A ? with a space on each side is the placeholder that LevelCondition replaces
                // with the point count.
                return "Collect ? Lollipop Candies.";
            case "101_2":
                return "Solve ? Rubiks and place Them on the right color table.";
            case "101_3":
                return "Stay on Mechanical Bull For 10 Second.";
            case "101_4":
                return "Destroy ? Watermelons By Rocket.";
            case "101_5":
                return "Collect ? Monster flip coins.";
            case "101_6":
                return "Throw ? Tennis Balls to hit the target of dunk tank girl.";
            case "101_7":
                return "Collect ? Cards in sequence, 10-J-Q-K-A.";
            case "101_8":
                return "Feeding the Angel baby doll with ? bottles of milk.";
            case "101_9":
                return "Collect ? Timers before the Time Bomb exploded.";
            case "101_10":
                return "Shoot ? Beach Balls into the Hoop.";
            case "101_11":
                return "Race with the Tuk Tuk Girl and touch the Victory Flag before she.";
            case "101_12":
                return "Defeat the Warp Man";


            //world 2
            case "102_1":
                return "Put ? Golf Balls into the hole.";
            case "102_2":
                return "Destroy ? Moles.";
            case "102_3":
                return "Set ? Birds free.";
            case "102_4":
                return "Ring the Big Bell ? times.";
            case "102_5":
                return "Throw the Darts to pop ? Balloons.";
            case "102_6":
                return "Throw the BaseBall for Knock all Cans off ? tables.";
            case "102_7":
                return "Get ? Icecream Balls by Mr. Icecream man from the sky.";
            case "102_8":
                return "Shoot ? FootBalls into the Goal.";
            case "102_9":
                return "Defeat the Twins";
            case "102_10":
                return "Defeat the Knife Throwing Man.";
            case "102_11":
                return "Defeat the Banana King Gorilla.";
            case "102_12":
                return "Defeat the Mask Magician.";

            case "1_1":
                return "Collect ? Lollipop Candies.";
            case "1_2":
                return "Collect ? Monster flip coins.";
            case "1_3":
                return "Throw ? Tennis Balls to hit the target of dunk tank girl.";
            case "1_4":
                return "Ring the Big Bell ? times.";
            case "1_5":
                return "Feeding the Angel baby doll with ? bottles of milk.";
            case "1_6":
                return "Catch ? Flying Balls.";
            case "1_7":
                return "Shoot ? Basket Balls into the Basket Ball hoop.";
            case "1_8":
                return "Throw the BaseBall for Knock all Cans off ? tables.";
            case "1_9":
                return "Collect ? Timers before the Time Bomb exploded.";
            case "1_10":
                return "Get ? Icecream Balls by Mr.Icecream man from the sky.";
            case "1_11":
                return "Race with the Tuk Tuk Girl and touch the Victory Flag before she.";
            case "1_12":
                return "Defeat the Twins";

            case "2_1":
                return "Collect ? Monster flip coins.";
            case "2_2":
                return "Put ? Golf Balls into the hole.";
            case "2_3":
                return "Throw ? Tennis Balls to hit the target of dunk tank girl.";
            case "2_4":
                return "Ring the Big Bell ? times.";
            case "2_5":
                return "Collect ? Cards in sequence, 10-J-Q-K-A.";
            case "2_6":
                return "Throw the Darts to pop ? Balloons.";
            case "2_7":
                return "Collect ? Timers before the Time Bomb exploded.";
            case "2_8":
                return "Shoot ? Big Balls into the Pool Basket Ball hoop. (use head)";
            case "2_9":
                return "Throw the BaseBall for Knock all Cans off ? tables.";
            case "2_10":
                return "Get ? Icecream Balls by Mr. Icecream man from the sky.";
            case "2_11":
                return "Race with the Tuk Tuk Girl and touch the Victory Flag before she.";
            case "2_12":
                return "Defeat the Knife Throwing Man.";

            case "3_1":
                return "Collect ? Lollipop Candies.";
            case "3_2":
                return "Destroy ? bowling pins.";
            case "3_3":
                return "Destroy ? Moles.";
            case "3_4":
                return "Catch ? Flying Balls.";
            case "3_5":
                return "Set ? Birds free.";
            case "3_6":
                return "Collect ? Timers before the Time Bomb exploded.";
            case "3_7":
                return "Collect ? Cards in sequence, 10-J-Q-K-A.";
            case "3_8":
                return "Ring the Big Bell ? times.";
            case "3_9":
                return "Shoot ? Basket Balls into the Basket Ball hoop.";
            case "3_10":
                return "Shoot ? FootBalls into the Goal.";
            case "3_11":
                return "Race with the Tuk Tuk Girl and touch the Victory Flag before she.";
            case "3_12":
                return "Defeat the Banana King Gorilla.";

            case "4_1":
                return "Collect ? Monster flip coins.";
            case "4_2":
                return "Destroy ? Moles.";
            case "4_3":
                return "Throw ? Tennis Balls to hit the target of dunk tank girl.";
            case "4_4":
                return "Ring the Big Bell ? times.";
            case "4_5":
                return "Collect ? Cards in sequence, 10-J-Q-K-A.";
            case "4_6":
                return "Throw the Darts to pop ? Balloons.";
            case "4_7":
                return "Put ? Golf Balls into the hole.";
            case "4_8":
                return "Shoot ? Basket Balls into the Basket Ball hoop.";
            case "4_9":
                return "Collect ? Timers before the Time Bomb exploded.";
            case "4_10":
                return "Shoot ? FootBalls into the Goal.";
            case "4_11":
                return "Race with the Tuk Tuk Girl and touch the Victory Flag before she.";
            case "4_12":
                return "Defeat the Mask Magician.";

            case "5_1":
                return "Collect ? Monster flip coins.";
            case "5_2":
                return "Put ? Golf Balls into the hole.";
            case "5_3":
                return "Feeding the Angel baby doll with ? bottles of milk.";
            case "5_4":
                return "Ring the Big Bell ? times.";
            case "5_5":
                return "Set ? Birds free.";
            case "5_6":
                return "Collect ? Timers before the Time Bomb exploded.";
            case "5_7":
                return "Shoot ? FootBalls into the Goal.";
            case "5_8":
                return "Collect ? Cards in sequence, 8-9-10-J-Q-K-A.";
            case "5_9":
                return "Defeat the Twins";
            case "5_10":
                return "Defeat the Knife Throwing Man.";
            case "5_11":
                return "Defeat the Banana King Gorilla.";
            case "5_12":
                return "Defeat the Mask Magician.";

            // These texts have no placeholder, so LevelCondition's replacement leaves them
            // unchanged.
            case "7_1":
                return "Shoot Basket Balls into the Basket Ball hoop.";
            case "7_2":
                return "Throw Tennis Balls to hit the target of dunk tank girl.";
            case "7_3":
                return "Shoot FootBalls into the Goal.";
            default:
                break;
        }
        // Any key without a case gives an empty string, which LevelCondition passes on as the
        // intro text.
        return string.Empty;
    }
    private void LevelCondition()
    {
        string textObjective = TextObjective(currentWorld, currentLevel, gameWorldBase);


        // The path lookup only finds the WinItems under this level's object. It returns null if
        // that object is absent or inactive.
        GameObject winItems = GameObject.Find("Level" + currentLevel + "/WinItems");
        if (winItems != null)
        {
            //num Point
            if (winItems.transform.childCount > 0)
            {
                // The first child decides the mode. If it has OneItemHaveManyPoint, points are
                // summed over the children that carry one, and children without it add nothing.
                // Otherwise each child counts as one point.
                if (winItems.transform.GetChild(0).gameObject.GetComponent<OneItemHaveManyPoint>() != null)
                {
                    int sumPoint = 0;
                    for (int i = 0; i < winItems.transform.childCount; i++)
                    {
                        if (winItems.transform.GetChild(i).gameObject.GetComponent<OneItemHaveManyPoint>() != null)
                        {
                            // E.g. three children worth 2, 3 and nothing (no component) give a sum
                            // of 5.
                            sumPoint += winItems.transform.GetChild(i).gameObject.GetComponent<OneItemHaveManyPoint>().havePoint;
                        }
                    }

                    ApplicationData.numPointForWin = sumPoint;
                }
                else
                {
                    ApplicationData.numPointForWin = winItems.transform.childCount;
                }

            }
        }
        // If WinItems is missing or empty, numPointForWin keeps its earlier value, and that value
        // goes into the text. E.g. "Collect ? Lollipop Candies." with 5 points becomes "Collect 5
        // Lollipop Candies.".
        ApplicationData.currentLevelTextIntro = textObjective.Replace(" ? ", " " + ApplicationData.numPointForWin + " ");



        // The Rainbow object is kept only on levels divisible by 4, such as 4, 8 and 12.
        if (currentLevel % 4 != 0)
        {
            Destroy(GameObject.Find("Rainbow"));
        }
    }
}
