/*
 * Runs one level scene. Start reads the world and level numbers from ApplicationData, caches the
 * HUD and player objects, picks and spawns the weather, and builds invisible boundary colliders
 * around the viewport. The public methods award points, update the heart HUD, and destroy or spawn
 * objects with particles. Reaching the point target, dying, or ending a bonus round goes to
 * MakeWin, MakeDeath or MakeScore. These share the isGameEnd flag, so only the first ending runs;
 * it freezes the player and starts the board and star coroutines, which end by passing the health
 * count to CanvasPause. Progress and best star counts are stored in PlayerPrefs under keys built
 * from the world and level numbers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
public class LevelMain : MonoBehaviour
{
    [Header("อ้างอิง")]
    public GameObject rainy;
    public GameObject windy;
    public GameObject particleCard;
    public GameObject particleShiny;
    public GameObject particleShinyBig;
    public GameObject particleGarbage;
    public GameObject particleBubbleSmall;
    public GameObject particleExplosion;
    public GameObject particleBlockBreak;
    public GameObject itemGift;

    /// <summary>
    /// When set, Awake skips the PlayerPrefs clean-up and appends the level intro to TextDemo, and
    /// Start skips saving the objective text.
    /// </summary>
    public bool isDemoScene;

    int currentLevel;
    int currentWorld;
    int numLevelCurrentWorld;

    GameObject instanceImageBoard;
    GameObject instanceTextOnBoard;
    GameObject instancePanelStar;
    GameObject instancePanelHeartHealth;

    GameObject player;
    Rigidbody2D playerRb;
    PlayerControl playerControl;
    PlayerHealth playerHealth;
    GameObject textSuccessIndicator;

    LevelAudio levelAudio;

    /// <summary>
    /// Instance ID of the last object given to DestroyWithParticle. While it matches,
    /// DestroyWithParticle, SpawnObject and SpawnParticle ignore that object. DelayEnable sets it
    /// back to 0 half a second later.
    /// </summary>
    int lastObject;

    /// <summary>
    /// Health read by ShowStar after its delay; it decides how many stars light and is passed
    /// uncapped to MakeEndSceneNav.
    /// </summary>
    int finalHealth;

    /// <summary>
    /// Set by MakeWin, MakeScore or the non-bonus branch of MakeDeath and never cleared here. Later
    /// end calls and point pickups are ignored for the rest of the scene.
    /// </summary>
    bool isGameEnd;

    /// <summary>
    /// Makes MakeWeather spawn at most one weather object per LevelMain instance.
    /// </summary>
    bool makeWeatherAlready;

    GameObject weather;
    /// <summary>
    /// 2 spawns rain, 3 spawns wind; 1 or any other value spawns no weather prefab.
    /// </summary>
    int weatherSelect;

    GameObject newParticleCard;
    GameObject newParticleShiny;
    GameObject newParticleGarbage;
    GameObject newParticleShinyBig;
    GameObject newParticleBubbleSmall;
    ParticleSystem psCard;
    ParticleSystem psShiny;
    ParticleSystem psGarbage;
    ParticleSystem psShinyBig;
    ParticleSystem psBubbleSmall;
    /// <summary>
    /// Runs before Start. Clearing haveCutScene here means Start's MakeWeather starts the weather
    /// components right away when the scene has no CameraCutScene object.
    /// </summary>
    private void Awake()
    {
        if (GameObject.Find("CameraCutScene") == null)
        {
            ApplicationData.haveCutScene = false;
        }

        // For versions below 3 the stored choices are dropped, so Start reads WeatherSelect as 0
        // (GetInt's default for a missing key) and falls back to 1.
        if (ApplicationData.gameVersion < 3 && !isDemoScene)
        {
            PlayerPrefs.DeleteKey("WeatherSelect");
            PlayerPrefs.DeleteKey("PlayerModelSelect");
        }

        if (isDemoScene == true)
        {
            // A demo scene must contain a TextDemo object with a Text component.
            Text textDemo = GameObject.Find("TextDemo").GetComponent<Text>();
            textDemo.text = textDemo.text + "\n" + ApplicationData.currentLevelTextIntro;
        }
    }
    /// <summary>
    /// All objects are looked up by name, so the scene must contain them. ImageBoard and PanelStar
    /// are found while active and hidden only afterwards, since GameObject.Find skips inactive
    /// objects.
    /// </summary>
    void Start()
    {
        ApplicationData.ScreenCover("up");

        currentLevel = ApplicationData.currentLevel;
        currentWorld = ApplicationData.currentWorld;
        numLevelCurrentWorld = ApplicationData.numLevelCurrentWorld;

        instancePanelHeartHealth = GameObject.Find("PanelHeartHealth").gameObject;

        instanceImageBoard = GameObject.Find("ImageBoard").gameObject;
        instanceTextOnBoard = GameObject.Find("TextOnBoard").gameObject;
        instanceImageBoard.SetActive(false);

        instancePanelStar = GameObject.Find("PanelStar").gameObject;
        instancePanelStar.SetActive(false);

        player = GameObject.Find("Player");
        playerControl = player.GetComponent<PlayerControl>();
        playerHealth = player.GetComponent<PlayerHealth>();
        playerRb = player.GetComponent<Rigidbody2D>();
        levelAudio = GetComponent<LevelAudio>();

        textSuccessIndicator = GameObject.Find("TextSuccessIndicator");
        // Shows progress as "current/target", for example 2/5.
        textSuccessIndicator.GetComponent<Text>().text = ApplicationData.currentNumPointForWin + "/" + ApplicationData.numPointForWin;

        // ตรวจความต้องการเรื่องลม ฝน เลือก scene ที่ต้องสุ่ม
        weatherSelect = PlayerPrefs.GetInt("WeatherSelect") != 0 ? PlayerPrefs.GetInt("WeatherSelect") : 1;

        // 99 means random. Integer Random.Range excludes its upper bound, so this yields 1, 2 or
        // 3.
        if (weatherSelect == 99)
        {
            weatherSelect = UnityEngine.Random.Range(1, 4);
        }

        // Bonus rounds never get rain or wind, whatever the stored choice.
        if (ApplicationData.gameType == "bonus")
        {
            weatherSelect = 1;
        }

        MakeWeather();
        MakeGuard();
        // Sets all seven ride flags in ApplicationData to false, so every level starts with them
        // off.
        ResetTicketChecker();

        // Written only once per key, for example LevelObjective2-3; later visits keep the first
        // saved intro text.
        if (!PlayerPrefs.HasKey("LevelObjective" + currentWorld + "-" + currentLevel) && !isDemoScene)
        {
            PlayerPrefs.SetString("LevelObjective" + currentWorld + "-" + currentLevel, ApplicationData.currentLevelTextIntro);
        }
    }
    void ResetTicketChecker()
    {
        ApplicationData.isRollerRailEnable = false;
        ApplicationData.isSkyLiftEnable = false;
        ApplicationData.isBubbleHerricaneEnable = false;
        ApplicationData.isRotatingPlatformEnable = false;
        ApplicationData.isFerrisWheelEnable = false;
        ApplicationData.isSkySwingEnable = false;
        ApplicationData.isInvisibleBlockEnable = false;
    }
    /// <summary>
    /// New GameObjects sit at the world origin, so the collider offsets below act as world
    /// positions. AreaGuard, tagged PlatformSolid, gets left, right and top boxes. GroundGuard,
    /// tagged Enemy, gets one box below the viewport.
    /// </summary>
    void MakeGuard()
    {
        GameObject viewport = GameObject.Find("Viewport");
        GameObject areaGuard = new GameObject();
        areaGuard.name = "AreaGuard";
        areaGuard.AddComponent<GuardReflexSide>();
        areaGuard.tag = "PlatformSolid";

        var guardSideL = areaGuard.AddComponent<BoxCollider2D>();
        // Extents are half sizes, so the walls are twice the viewport's height. The walls are 1
        // unit wide and centered half a unit outside each edge. Example: viewport at x 0 with
        // extents.x 10 gives a left wall spanning -11 to -10 and a right wall spanning 10 to 11.
        guardSideL.size = new Vector2(1, viewport.GetComponent<SpriteRenderer>().bounds.extents.y * 4);
        guardSideL.offset = new Vector2(viewport.transform.position.x - viewport.GetComponent<SpriteRenderer>().bounds.extents.x - 0.5f, viewport.transform.position.y);

        var guardSideR = areaGuard.AddComponent<BoxCollider2D>();
        guardSideR.size = new Vector2(1, viewport.GetComponent<SpriteRenderer>().bounds.extents.y * 4);
        guardSideR.offset = new Vector2(viewport.transform.position.x + viewport.GetComponent<SpriteRenderer>().bounds.extents.x + 0.5f, viewport.transform.position.y);

        var guardHigh = areaGuard.AddComponent<BoxCollider2D>();
        guardHigh.size = new Vector2(viewport.GetComponent<SpriteRenderer>().bounds.extents.x * 2, 1);
        // Centered a full height above the viewport's center, which is half a height above its top
        // edge, and as wide as the viewport.
        guardHigh.offset = new Vector2(viewport.transform.position.x, viewport.transform.position.y + viewport.GetComponent<SpriteRenderer>().bounds.size.y);

        GameObject groundGuard = new GameObject();
        groundGuard.name = "GroundGuard";
        groundGuard.AddComponent<GuardReflexGround>();
        groundGuard.tag = "Enemy";
        var guardLow = groundGuard.AddComponent<BoxCollider2D>();
        // One unit narrower than the viewport and centered 3 units below its bottom edge.
        guardLow.size = new Vector2(viewport.GetComponent<SpriteRenderer>().bounds.extents.x * 2 - 1, 1);
        guardLow.offset = new Vector2(viewport.transform.position.x, viewport.transform.position.y - viewport.GetComponent<SpriteRenderer>().bounds.extents.y - 3);

    }
    /// <summary>
    /// Points count only while the player has health and the game has not ended. Bonus rounds keep
    /// collecting with no win; they end through MakeDeath, which calls MakeScore.
    /// </summary>
    public void MakeItemPoint(int itemPoint)
    {
        if (playerHealth.currentHealth > 0 && !isGameEnd)
        {
            ApplicationData.currentNumPointForWin += itemPoint;
            textSuccessIndicator.GetComponent<Text>().text = ApplicationData.currentNumPointForWin + "/" + ApplicationData.numPointForWin;
            if (ApplicationData.gameType != "bonus" && ApplicationData.currentNumPointForWin >= ApplicationData.numPointForWin)
            {
                GetComponent<LevelMain>().MakeWin();
            }
        }
    }
    /// <summary>
    /// Marks the level cleared, unlocks the next level, keeps the best star count, then plays the
    /// clear sound, freezes the player and starts the board and star sequences.
    /// </summary>
    public void MakeWin()
    {
        if (!isGameEnd)
        {
            int nextLevel = currentLevel + 1;
            // Stars are the remaining health, capped at 3 below. Health 5 gives 3 stars.
            int finalStar = playerHealth.currentHealth;
            int beforeStar;

            if (PlayerPrefs.HasKey("LevelScore" + currentWorld + "-" + currentLevel))
            {
                beforeStar = PlayerPrefs.GetInt("LevelScore" + currentWorld + "-" + currentLevel);
            }
            else
            {
                beforeStar = 0;
            }
            isGameEnd = true;

            ApplicationData.isInTestMode = false;
            // Value 1 under "Level{world}-{level}" marks a level as unlocked or cleared.
            PlayerPrefs.SetInt("Level" + currentWorld + "-" + currentLevel, 1);

            // Clearing the last level of a world unlocks level 1 of the next world.
            if (currentLevel == numLevelCurrentWorld)
            {
                int nextWorld = currentWorld + 1;
                PlayerPrefs.SetInt("Level" + nextWorld + "-1", 1);
            }
            else
            {
                PlayerPrefs.SetInt("Level" + currentWorld + "-" + nextLevel, 1);
            }

            if (finalStar > 3)
            {
                finalStar = 3;
            }

            // Only an improvement is saved. The world total moves by the difference: a best of 1
            // followed by a 3-star run adds 2. A worse run changes neither value.
            if (beforeStar < finalStar)
            {
                ApplicationData.numStarCurrentWorld = ApplicationData.numStarCurrentWorld - beforeStar + finalStar;
                PlayerPrefs.SetInt("LevelScore" + currentWorld + "-" + currentLevel, finalStar);
            }

            levelAudio.FadeOutAudio(1);
            levelAudio.PlaySound("audioLevelClear");

            // Both coroutines wait 3 seconds, so the board and the star panel appear together.
            StartCoroutine(ShowBoard("LEVEL CLEAR", 3));
            StartCoroutine(ShowStar(3));

            FreezePlayer();

            // Writes the preferences to disk now instead of at application quit.
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Bonus-round ending. The score is points plus remaining health, stored at [roundTime,
    /// playerTime]. Example: 7 points and 2 health store 9 and show "ROUND 1 : PLAYER 2", then "7
    /// POINTS + 2 STARS = 9".
    /// </summary>
    public void MakeScore()
    {
        if (!isGameEnd)
        {
            levelAudio.FadeOutAudio(4f);

            isGameEnd = true;
            ApplicationData.roundPlayerPoints[ApplicationData.roundTime, ApplicationData.playerTime] = ApplicationData.currentNumPointForWin + playerHealth.currentHealth;
            string scoreMessage = "ROUND " + ApplicationData.roundTime + " : " + "PLAYER " + ApplicationData.playerTime + "\n" + ApplicationData.currentNumPointForWin + " POINTS" + " + " + playerHealth.currentHealth + " STARS" + " = " + (ApplicationData.currentNumPointForWin + playerHealth.currentHealth);
            instanceTextOnBoard.GetComponent<Text>().fontSize = 50;
            StartCoroutine(ShowBoard(scoreMessage, 1.5f));
            // Stars start after 2 seconds and light 0.4 seconds apart instead of the default 1.
            StartCoroutine(ShowStar(2f, 0.4f));
            FreezePlayer();
        }
    }
    public void MakeDeath()
    {
        if (!isGameEnd)
        {
            // A bonus round ends with a score board instead of TRY AGAIN.
            if (ApplicationData.gameType == "bonus")
            {
                MakeScore();
            }
            else
            {
                isGameEnd = true;
                levelAudio.FadeOutAudio(4f);
                StartCoroutine(ShowBoard("TRY AGAIN", 1.5f));
                StartCoroutine(ShowStar(2f));
                FreezePlayer();
            }
        }
    }
    /// <summary>
    /// Health is read only after the delay. One star lights per health point up to three, each
    /// after delayStar, with the heart sound. Example: health 2, delay 3 and delayStar 1 light
    /// Star1 at 4 s and Star2 at 5 s, and call MakeEndSceneNav at 6 s.
    /// </summary>
    IEnumerator ShowStar(float delay, float delayStar = 1)
    {
        yield return new WaitForSeconds(delay);

        finalHealth = playerHealth.currentHealth;
        instancePanelStar.gameObject.SetActive(true);
        if (finalHealth >= 1)
        {
            yield return new WaitForSeconds(delayStar);
            levelAudio.PlaySound("audioHeart");
            instancePanelStar.transform.Find("Star1").GetComponent<RawImage>().color = new Color(1, 1, 1, 1);
        }
        if (finalHealth >= 2)
        {
            yield return new WaitForSeconds(delayStar);
            levelAudio.PlaySound("audioHeart");
            instancePanelStar.transform.Find("Star2").GetComponent<RawImage>().color = new Color(1, 1, 1, 1);
        }
        if (finalHealth >= 3)
        {
            yield return new WaitForSeconds(delayStar);
            levelAudio.PlaySound("audioHeart");
            instancePanelStar.transform.Find("Star3").GetComponent<RawImage>().color = new Color(1, 1, 1, 1);
        }
        yield return new WaitForSeconds(1);
        GetComponent<CanvasPause>().MakeEndSceneNav(finalHealth);
    }
    /// <summary>
    /// Runs alongside ShowStar on its own timer; the text is set before the board is shown.
    /// </summary>
    IEnumerator ShowBoard(string textOnBoard, float delay)
    {

        yield return new WaitForSeconds(delay);
        instanceTextOnBoard.GetComponent<Text>().text = textOnBoard;
        instanceImageBoard.gameObject.SetActive(true);
        yield return new WaitForSeconds(delay);
    }
    /// <summary>
    /// Moves the player and its direct children to the GameEnd layer and unparents the player. With
    /// jump, it launches the player upward, plays the jump animation and stops the Animator after
    /// 0.4 seconds. It then polls every 0.1 seconds until the player is falling at or below the
    /// threshold, and pins the body in place.
    /// </summary>
    IEnumerator PlayerVZero(bool jump = true)
    {
        // The threshold is one unit above the starting height. A jump rises past it and the loop
        // ends once the player falls back through it. Without a jump, the loop ends as soon as the
        // player moves downward.
        float lastPosY = player.transform.position.y + 1f;
        bool exitWhile = false;

        // Iterating a Transform visits only direct children, not deeper descendants.
        foreach (Transform g in player.transform)
        {
            g.gameObject.layer = LayerMask.NameToLayer("GameEnd");
        }
        player.layer = LayerMask.NameToLayer("GameEnd");

        player.transform.parent = null;

        if (jump)
        {
            player.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground";
            playerRb.velocity = new Vector2(0, 8);
            player.GetComponent<Animator>().SetBool("toJump", true);
            yield return new WaitForSeconds(0.4f);
            player.GetComponent<Animator>().enabled = false;
        }
        else
        {
            player.GetComponent<SpriteRenderer>().sortingLayerName = "SmallObject";
        }

        while (!exitWhile)
        {
            yield return new WaitForSeconds(0.1f);
            if (player.transform.position.y <= lastPosY)
            {
                if (playerRb.velocity.y < 0)
                {
                    exitWhile = true;
                }
            }
        }

        // A kinematic body ignores gravity, so the player stays where the fall was caught.
        playerRb.isKinematic = true;
        playerRb.velocity = Vector2.zero;
        playerControl.SetStatus("canMove", false, false);
        playerHealth.SetStatus("canDamage", false);
        yield return new WaitForSeconds(2);
        playerRb.velocity = Vector2.zero;
    }
    /// <summary>
    /// Drops any held object through PlayerAction.MakeUnhold(null), clears the walk and fall
    /// animation flags, and blocks movement and damage at once before PlayerVZero takes over.
    /// </summary>
    public void FreezePlayer(bool jump = true)
    {
        player.transform.Find("ObjectCheckAction").GetComponent<PlayerAction>().MakeUnhold(null);

        player.GetComponent<Animator>().SetBool("toWalk", false);
        player.GetComponent<Animator>().SetBool("toFall", false);
        playerControl.SetStatus("canMove", false, false);
        playerHealth.SetStatus("canDamage", false);
        StartCoroutine(PlayerVZero(jump));
    }
    /// <summary>
    /// PanelHeartHealth needs at least five heart children, indexes 0 to 4. Hearts below fullHealth
    /// (at most five) are set white, and each index at or above currentHealth is dimmed to
    /// half-alpha black. When fullHealth is below 4, hearts 3 and 4 are hidden. Example: fullHealth
    /// 3 and currentHealth 1 leave heart 0 white, dim hearts 1 and 2, and hide hearts 3 and 4.
    /// </summary>
    public void HealthHUDUpdate(int currentHealth)
    {

        // playerHealth is assigned in Start; a call before then changes nothing.
        if (playerHealth != null)
        {
            int fullHealth = playerHealth.fullHealth;
            for (int i = 0; i < fullHealth; i++)
            {
                if (i < 5)
                {
                    instancePanelHeartHealth.transform.GetChild(i).GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);
                }
            }

            if (fullHealth >= 5 && currentHealth < 5)
            {

                instancePanelHeartHealth.transform.GetChild(4).GetComponent<RawImage>().color = new Color(0f, 0f, 0f, 0.5f);
            }

            if (fullHealth >= 4 && currentHealth < 4)
            {

                instancePanelHeartHealth.transform.GetChild(3).GetComponent<RawImage>().color = new Color(0f, 0f, 0f, 0.5f);
            }

            if (fullHealth < 4)
            {
                instancePanelHeartHealth.transform.GetChild(4).GetComponent<RawImage>().color = new Color(0f, 0f, 0f, 0f);
                instancePanelHeartHealth.transform.GetChild(3).GetComponent<RawImage>().color = new Color(0f, 0f, 0f, 0f);
            }

            if (currentHealth < 3)
            {

                instancePanelHeartHealth.transform.GetChild(2).GetComponent<RawImage>().color = new Color(0f, 0f, 0f, 0.5f);
            }

            if (currentHealth < 2)
            {

                instancePanelHeartHealth.transform.GetChild(1).GetComponent<RawImage>().color = new Color(0f, 0f, 0f, 0.5f);
            }

            if (currentHealth < 1)
            {

                instancePanelHeartHealth.transform.GetChild(0).GetComponent<RawImage>().color = new Color(0f, 0f, 0f, 0.5f);
            }
        }
    }
    /// <summary>
    /// Enables the Rainy or Windy component on the spawned weather, plus SnowFlake or Dusty if
    /// those scene objects exist. When a cut scene is present, MakeWeather leaves this step out and
    /// it has to be called separately.
    /// </summary>
    public void MakeWeatherFollowCamera()
    {
        if (weatherSelect == 2)
        {
            weather.GetComponent<Rainy>().enabled = true;
        }
        else if (weatherSelect == 3)
        {
            weather.GetComponent<Windy>().enabled = true;
        }

        if (GameObject.Find("ParticleSnow") != null)
        {
            GameObject.Find("ParticleSnow").GetComponent<SnowFlake>().enabled = true;
        }
        if (GameObject.Find("ParticleDust") != null)
        {
            GameObject.Find("ParticleDust").GetComponent<Dusty>().enabled = true;
            
        }
    }
    public void MakeWeather()
    {
        if (!makeWeatherAlready)
        {
            makeWeatherAlready = true;

            if (weatherSelect == 2)
            {
                MakeRainy();
            }
            else if (weatherSelect == 3)
            {
                MakeWindy();
            }
            if (!ApplicationData.haveCutScene)
            {
                MakeWeatherFollowCamera();
            }
        }
    }
    /// <summary>
    /// Uses the cut-scene camera when LevelCamera has one, otherwise the main camera.
    /// </summary>
    void MakeWindy()
    {
        Camera cameraToFollow;
        if (GetComponent<LevelCamera>().CameraCutScene != null)
        {
            cameraToFollow = GetComponent<LevelCamera>().CameraCutScene;
        }
        else
        {
            cameraToFollow = GetComponent<LevelCamera>().MainCamera;
        }

        // Wind spawns at the camera's right edge (orthographic half-height × aspect = half-width),
        // at z 0, as the Vector2 drops the z given.
        Vector2 windPos = new Vector3(cameraToFollow.transform.position.x + cameraToFollow.orthographicSize * cameraToFollow.aspect, cameraToFollow.transform.position.y, cameraToFollow.transform.position.z - 1);
        weather = Instantiate(windy, windPos, Quaternion.identity);
    }
    void MakeRainy()
    {
        Camera cameraToFollow;
        if (GetComponent<LevelCamera>().CameraCutScene != null)
        {
            cameraToFollow = GetComponent<LevelCamera>().CameraCutScene;
        }
        else
        {
            cameraToFollow = GetComponent<LevelCamera>().MainCamera;
        }

        // Rain spawns at the camera's top edge (center y plus the orthographic half-height), with
        // z dropped by the Vector2 just as for wind.
        Vector2 rainPos = new Vector3(cameraToFollow.transform.position.x, cameraToFollow.transform.position.y + cameraToFollow.orthographicSize, cameraToFollow.transform.position.z - 1);
        weather = Instantiate(rainy, rainPos, Quaternion.identity);
    }
    void GotoSceneSelectLevel()
    {
        ApplicationData.GoToScene("Lobby");
    }
    /// <summary>
    /// Called through Invoke 0.5 seconds after DestroyWithParticle, so the same object can be
    /// handled again.
    /// </summary>
    void DelayEnable()
    {
        lastObject = 0;
    }
    /// <summary>
    /// Spawns the matching prefab at the object's position. Card, Garbage and BlockBreak are
    /// rotated so their forward axis points up. Unless muted, breaking effects play audioBroke and
    /// shiny effects play audioHeart. ParticleBubbleSmall and unknown names spawn nothing.
    /// </summary>
    void MakeParticle(GameObject otherGameObject, string particleType, bool playSound = true)
    {
        switch (particleType)
        {

            case "ParticleCard":
                Instantiate(particleCard, otherGameObject.transform.position, Quaternion.LookRotation(Vector3.up));
                if (playSound)
                {
                    levelAudio.PlaySound("audioBroke");
                }
                break;
            case "ParticleShiny":
                Instantiate(particleShiny, otherGameObject.transform.position, Quaternion.identity);
                if (playSound)
                {
                    levelAudio.PlaySound("audioHeart");
                }
                break;
            case "ParticleShinyBig":
                Instantiate(particleShinyBig, otherGameObject.transform.position, Quaternion.identity);
                if (playSound)
                {
                    levelAudio.PlaySound("audioHeart");
                }
                break;
            case "ParticleGarbage":
                Instantiate(particleGarbage, otherGameObject.transform.position, Quaternion.LookRotation(Vector3.up));
                if (playSound)
                {
                    levelAudio.PlaySound("audioBroke");
                }
                break;
            case "ParticleExplosion":
                Instantiate(particleExplosion, otherGameObject.transform.position, Quaternion.identity);
                if (playSound)
                {
                    levelAudio.PlaySound("audioBroke");
                }
                break;
            case "ParticleBlockBreak":
                Instantiate(particleBlockBreak, otherGameObject.transform.position, Quaternion.LookRotation(Vector3.up));
                if (playSound)
                {
                    levelAudio.PlaySound("audioBroke");
                }
                break;
            case "ParticleBubbleSmall":

                break;
            default:

                break;
        }
    }
    /// <summary>
    /// Skips null and the object handled within the last half second. A second call for the same
    /// object in that window does nothing. The object is destroyed 0.05 seconds after its particle
    /// spawns.
    /// </summary>
    public void DestroyWithParticle(GameObject otherGameObject, string particleType, bool playSound = true)
    {
        if (otherGameObject != null && lastObject != otherGameObject.GetInstanceID())
        {
            lastObject = otherGameObject.GetInstanceID();
            Invoke("DelayEnable", 0.5f);
            MakeParticle(otherGameObject, particleType, playSound);
            Destroy(otherGameObject, 0.05f);
        }
    }
    /// <summary>
    /// The object must have a BoxCollider2D and a Rigidbody2D. It grows at 0.05-second steps while
    /// it is a trigger with no physics: a scale of 1 goes 0.2, 0.4, 0.8, then x and y are set to 1.
    /// </summary>
    IEnumerator SpawnGrow(GameObject newObject)
    {
        newObject.GetComponent<BoxCollider2D>().isTrigger = true;
        newObject.GetComponent<Rigidbody2D>().isKinematic = true;
        newObject.transform.localScale *= 0.2f;
        yield return new WaitForSeconds(0.05f);
        newObject.transform.localScale *= 2;
        yield return new WaitForSeconds(0.05f);
        newObject.transform.localScale *= 2;
        yield return new WaitForSeconds(0.05f);
        newObject.transform.localScale = Vector2.one;
        newObject.GetComponent<BoxCollider2D>().isTrigger = false;
        newObject.GetComponent<Rigidbody2D>().isKinematic = false;
    }
    /// <summary>
    /// Uses the same guard as DestroyWithParticle but does not record the object. Only "itemGift"
    /// spawns; any other type returns before the grow coroutine.
    /// </summary>
    public void SpawnObject(GameObject otherGameObject, string objectType)
    {
        GameObject newObject;
        if (otherGameObject != null && lastObject != otherGameObject.GetInstanceID())
        {
            switch (objectType)
            {
                case "itemGift":
                    newObject = Instantiate(itemGift, otherGameObject.transform.position, Quaternion.identity);

                    break;
                default:
                    return;
            }
            StartCoroutine(SpawnGrow(newObject));
        }
    }
    /// <summary>
    /// Uses the same lastObject guard, but neither records nor destroys the object.
    /// </summary>
    public void SpawnParticle(GameObject otherGameObject, string particleType, bool playSound = true)
    {
        if (otherGameObject != null && lastObject != otherGameObject.GetInstanceID())
        {
            MakeParticle(otherGameObject, particleType, playSound);
        }
    }
}
