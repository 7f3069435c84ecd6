/*
 * Exercises a level scene end to end through the shared GameTest helpers. Each fact loads a level
 * with LoadLevel, optionally with a callback that receives the level's root transform, and
 * advances simulated time with Run. It then checks ApplicationData statics, PlayerPrefs keys and
 * the HUD texts. The static helpers look up the player, the pause canvas and named texts with
 * GameObject.Find, so they only work while a level is loaded and those objects exist.
 * Collectables, guards and room triggers are driven by sending trigger and collision messages with
 * the player's box collider directly, instead of waiting for physics contact.
 */
using System.Linq;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>The base's TypeInitializer.Invoke does not rerun ApplicationData's static initializer on this runtime
	/// (values leak from earlier tests); a call emitted in IL does.</summary>
	static GameObject Player { get { return GameObject.Find("Player"); } }
	/// <summary>
	/// The collider passed as the other side of every simulated trigger and collision; it is the
	/// BoxCollider2D on the Player object.
	/// </summary>
	static Collider2D PlayerBox { get { return Player.GetComponent<BoxCollider2D>(); } }
	/// <summary>
	/// Indexes the first CanvasPause found, so it throws if the loaded scene has none.
	/// </summary>
	static CanvasPause Pause { get { return All<CanvasPause>()[0]; } }
	/// <summary>
	/// Transform.Find also reaches inactive children, so the Next button can be found and its
	/// activeSelf checked while it is hidden.
	/// </summary>
	static GameObject NextButton { get { return Pause.canvasPause.transform.Find("ButtonNext").gameObject; } }
	static string Active { get { return SceneManager.GetActiveScene().name; } }
	static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	/// <summary>
	/// Positions come from simulated frames and float arithmetic, so vectors count as equal within
	/// 0.05 units; the failure message shows both values.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.05f, expected + " != " + actual); }
	/// <summary>
	/// Places both floats on the x axis so the same 0.05 tolerance applies.
	/// </summary>
	static void Near(float expected, float actual) { Near(new Vector3(expected, 0), new Vector3(actual, 0)); }

	/// <summary>The win items score as the level's collectables do.</summary>
	static void Points(Transform level) { foreach (Transform item in level.Find("WinItems")) item.gameObject.AddComponent<ItemPoint>(); }
	/// <summary>
	/// Sends the pickup trigger to every ItemPoint in the same call, so with three win items the
	/// indicator goes from 0/3 straight to 3/3.
	/// </summary>
	static void CollectAll() { foreach (ItemPoint item in All<ItemPoint>()) item.SendMessage("OnTriggerEnter2D", PlayerBox); }

	[Fact]
	public void LevelSetupReadsTheSceneCountsTheTargetRemovesOtherLevelsAndGuardsTheViewport()
	{
		ApplicationData.isInTestMode = false; // as the Lobby leaves it
		// The asserts expect world 2 and level 1 to come from the scene name Level2_1, and the
		// three win items to become the target shown as 0/3.
		LoadLevel("Level2_1", 3);
		Run(0.1f);
		Assert.Equal(2, ApplicationData.currentWorld);
		Assert.Equal(1, ApplicationData.currentLevel);
		Assert.Equal(3, ApplicationData.numPointForWin);
		Assert.Equal("0/3", TextOf("TextSuccessIndicator"));
		Assert.Equal("Collect 3 Monster flip coins.", ApplicationData.currentLevelTextIntro);
		// Of the level's children, only Level1 is kept after setup; Level2 is gone.
		Assert.NotNull(GameObject.Find("Level1"));
		Assert.Null(GameObject.Find("Level2"));
		// AreaGuard carries three box colliders in this order: left at x −20.5, right at x 20.5,
		// and top at x 0, y 20.
		BoxCollider2D[] sides = GameObject.Find("AreaGuard").GetComponents<BoxCollider2D>();
		Assert.Equal(new[] { -20.5f, 20.5f, 0f }, sides.Select(c => c.offset.x));
		Assert.Equal(20f, sides[2].offset.y);
		// GroundGuard lies below the viewport at y −13 and is tagged Enemy, so falling onto it
		// costs a heart, as the weather fact shows.
		BoxCollider2D ground = GameObject.Find("GroundGuard").GetComponent<BoxCollider2D>();
		Assert.Equal(new Vector2(0, -13), ground.offset);
		Assert.Equal("Enemy", ground.tag);

		// Each win item here is worth four points, so two items give a target of 2 × 4 = 8.
		LoadLevel("Level2_2", 2, level => { foreach (Transform item in level.Find("WinItems")) item.gameObject.AddComponent<OneItemHaveManyPoint>().havePoint = 4; });
		Assert.Equal(5, ApplicationData.currentLevel);
		Assert.Equal(8, ApplicationData.numPointForWin);
		Assert.Equal("0/8", TextOf("TextSuccessIndicator"));
	}

	[Fact]
	public void ClearingAWorldsLastLevelSavesBetterStarsUnlocksTheNextWorldAndNextLoadsIt()
	{
		ApplicationData.currentLevel = 12; // as the Lobby's GoLevel leaves them, with the world's stars for the boss level
		ApplicationData.numStarCurrentWorld = 21;
		// A stored best of 2 stars for level 1-12, which this clear is expected to raise.
		PlayerPrefs.SetInt("LevelScore1-12", 2);
		PlayerPrefs.SetInt("isCheat10Heart", 1);
		LoadLevel("Level1_3", 3, Points);
		// Collecting all three items clears the level. Level 1-12 is marked done and world 2's
		// first level is unlocked instead of a level 1-13. The best score goes up to 3, and the
		// world's star total grows by the difference: 21 + (3 − 2) = 22.
		CollectAll();
		Assert.Equal("3/3", TextOf("TextSuccessIndicator"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level1-12"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level2-1"));
		Assert.False(PlayerPrefs.HasKey("Level1-13"));
		Assert.Equal(3, PlayerPrefs.GetInt("LevelScore1-12"));
		Assert.Equal(22, ApplicationData.numStarCurrentWorld);
		// Eight seconds is enough for the LEVEL CLEAR board to appear with the Next button shown.
		Run(8);
		Assert.Equal("LEVEL CLEAR", TextOf("TextOnBoard"));
		Assert.True(NextButton.activeSelf);
		// Next from world 1's last level leads to Level2_1 with level number 1.
		Pause.NexttLevel();
		Run(1);
		Assert.Equal("Level2_1", Active);
		Assert.Equal(1, ApplicationData.currentLevel);
	}

	[Fact]
	public void TheDemoKeepsOneWorldAndOffersThePurchaseInsteadOfNextAndAWorseScoreIsNotSaved()
	{
		// Loading Home first puts the game in its demo state. Only the registered scenes exist, so
		// allWorldInGame is 1.
		StandIn.RegisterScene("Home", BuildHome);
		StandIn.LoadScene("Home");
		Run(0.1f);
		ApplicationData.currentLevel = 12;
		// A stored best of 3 stars; the damaged clear below must not overwrite it with a lower
		// score.
		PlayerPrefs.SetInt("LevelScore1-12", 3);
		LoadLevel("Level1_3", 3, Points);
		Assert.Equal(1, ApplicationData.allWorldInGame);
		// Losing one heart before collecting makes this clear worth fewer stars.
		Player.GetComponent<PlayerHealth>().AddDamage(1, Player);
		CollectAll();
		Run(8);
		Assert.Equal(1, PlayerPrefs.GetInt("Level2-1"));
		Assert.Equal(3, PlayerPrefs.GetInt("LevelScore1-12"));
		// In the demo the Next button stays hidden and the objective text shows the purchase
		// request instead.
		Assert.False(NextButton.activeSelf);
		Assert.Equal("If you like the game please support us by purchasing the full game.", TextOf("TextObjective"));
	}

	[Fact]
	public void LosingShowsTryAgainWithoutNextAndRestartOrQuitLeave()
	{
		LoadLevel();
		// Three damage empties the default three hearts, which ends the level as a loss.
		Player.GetComponent<PlayerHealth>().AddDamage(3, Player);
		Run(4);
		Assert.Equal("TRY AGAIN", TextOf("TextOnBoard"));
		Assert.True(Pause.canvasPause.activeSelf);
		Assert.False(NextButton.activeSelf);
		// The old LevelMain is kept so the restart can be shown to build a new instance rather
		// than reuse the old one.
		LevelMain before = All<LevelMain>()[0];
		Pause.RestartLevel();
		Run(1);
		Assert.Equal("Level1_1", Active);
		Assert.NotSame(before, All<LevelMain>()[0]);
		Assert.Equal(3, Player.GetComponent<PlayerHealth>().currentHealth);
		Pause.QuitLevel();
		Run(1);
		Assert.Equal("Lobby", Active);
	}

	[Fact]
	public void CancelPausesTimeAndShowsThePauseCanvasAndPlayResumes()
	{
		LoadLevel();
		// Cancel is held for one 0.02 s step and then released, so it counts as a single press.
		Input.SetButton("Cancel", true);
		Run(0.02f);
		Input.SetButton("Cancel", false);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Pause.canvasPause.activeSelf);
		Assert.False(Pause.canvasHUD.activeSelf);
		Assert.Equal("0/3", TextOf("TextObjectiveIndicator"));
		// MakePlay restores timeScale 1 and swaps the canvases back at once, with no Run needed.
		Pause.MakePlay();
		Assert.Equal(1, Time.timeScale);
		Assert.False(Pause.canvasPause.activeSelf);
		Assert.True(Pause.canvasHUD.activeSelf);
		// Five more quick presses quit to the Lobby with time running.
		for (int i = 0; i < 5; i++)
		{
			Input.SetButton("Cancel", true);
			Run(0.02f);
			Input.SetButton("Cancel", false);
			Run(0.02f);
		}
		// After the five presses time is still running; one more second lets the change to the
		// Lobby complete.
		Assert.Equal(1, Time.timeScale);
		Run(1);
		Assert.Equal("Lobby", Active);
	}

	[Fact]
	public void WeatherFollowsTheCameraAfterTheCutSceneAndTheGuardsSendThePlayerBack()
	{
		// Weather 2 selects rain: the Rainy component turns on and the caution text starts with
		// the rain warning.
		PlayerPrefs.SetInt("WeatherSelect", 2);
		LoadLevel("Level1_1", 3, level =>
		{
			// A two-second cut-scene camera is wired into LevelCamera. Rain stays off until the
			// cut scene ends, so Run(3) gets past it.
			GameObject cut = Make("CameraCutScene", typeof(Camera), typeof(CutSceneMain));
			cut.GetComponent<CutSceneMain>().cutSceneLength = 2;
			GameObject.Find("LevelMain").GetComponent<LevelCamera>().CameraCutScene = cut.GetComponent<Camera>();
			// Snow and dust are added disabled; their holders are still expected to follow the
			// camera.
			Make("ParticleSnow", typeof(SnowFlake)).GetComponent<SnowFlake>().enabled = false;
			Make("ParticleDust", typeof(Dusty)).GetComponent<Dusty>().enabled = false;
		});
		Rainy rain = All<Rainy>().Single();
		Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
		Assert.False(rain.enabled);
		Assert.Equal(1f, body.gravityScale);
		Run(3);
		Assert.True(rain.enabled);
		// Rain raises the player's gravity scale from 1 to 1.1, compared to four decimal places.
		Assert.Equal(1.1f, body.gravityScale, 4);
		Assert.StartsWith("When it rains", TextOf("TextCaution"));
		// Moving the player to the right makes the camera follow to a positive x. The particle
		// holders then sit at fixed offsets from it: rain and snow 7 above, dust 6 below, each 1
		// further along z.
		Player.transform.position = new Vector3(6, 3, 0);
		Run(1);
		Transform cam = Camera.main.transform;
		Assert.True(cam.position.x > 0);
		Near(cam.position + new Vector3(0, 7, 1), rain.transform.position);
		Near(cam.position + new Vector3(0, 7, 1), GameObject.Find("ParticleSnow").transform.position);
		Near(cam.position + new Vector3(0, -6, 1), GameObject.Find("ParticleDust").transform.position);

		// The player is put at the ground guard's height, and the collision is sent from both
		// sides, to the player and to the guard.
		Player.transform.position = new Vector3(2, -13, 0);
		GameObject ground = GameObject.Find("GroundGuard");
		Player.SendMessage("OnCollisionEnter2D", new Collision2D(ground.GetComponent<Collider2D>()));
		ground.SendMessage("OnCollisionEnter2D", new Collision2D(PlayerBox));
		Run(0.2f);
		// Hitting the ground guard costs one heart and puts the player back at y −10, 3 above the
		// guard, moving upward.
		Assert.Equal(2, Player.GetComponent<PlayerHealth>().currentHealth);
		Assert.Equal(new Vector3(2, -10, 0), Player.transform.position);
		Assert.True(body.velocity.y > 0);
		// At the left edge the AreaGuard pushes the player right with an x velocity of 3.
		Player.transform.position = new Vector3(-20, 0, 0);
		GameObject.Find("AreaGuard").SendMessage("OnCollisionEnter2D", new Collision2D(PlayerBox));
		Assert.Equal(3f, body.velocity.x);
	}

	[Fact]
	public void TheCameraFollowsInsideTheViewportZoomsOutMovingAndInStillAndTheBackgroundLags()
	{
		// The background is 10 units wide with Parallax xAmount 0.5, and CloneBackground is
		// expected to give it ten copies laid edge to edge.
		LoadLevel("Level1_1", 3, level => MakeSprite("Background", 10, 10, null, typeof(Parallax), typeof(CloneBackground)).GetComponent<Parallax>().xAmount = 0.5f);
		Camera cam = Camera.main;
		Transform background = GameObject.Find("Background").transform;
		float camX = cam.transform.position.x, backgroundX = background.position.x;
		Assert.Equal(10, background.childCount);
		Near(background.GetChild(1).position.x - background.GetChild(0).position.x, background.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x);
		// 150 steps of 0.02 s move the player 75 right and 75 down, far past the viewport, so the
		// camera ends clamped at its corner.
		for (int i = 0; i < 150; i++)
		{
			Player.transform.position += new Vector3(0.5f, -0.5f, 0);
			Run(0.02f);
		}
		float moving = cam.orthographicSize;
		Assert.True(moving > 5);
		// The clamped camera has its right edge at x 20 and its bottom edge at y −10, so x = 20 −
		// size × aspect and y = −10 + size.
		Near(20 - moving * cam.aspect, cam.transform.position.x);
		Near(-10 + moving, cam.transform.position.y);
		// With xAmount 0.5 the background moves half as far as the camera.
		Near((cam.transform.position.x - camX) / 2, background.position.x - backgroundX);
		// Standing still for three seconds zooms the camera back in by more than one unit.
		Run(3);
		Assert.True(cam.orthographicSize < moving - 1);
	}

	[Fact]
	public void LevelSoundPlaysNamedEffectsFadesTheMusicAndKeepsMutedEffectsMuted()
	{
		// With MuteSoundEffect at 2, the effect sources are expected to stay muted after the music
		// fade, while the main music is not muted.
		PlayerPrefs.SetInt("MuteSoundEffect", 2);
		LoadLevel();
		LevelAudio audio = All<LevelAudio>()[0];
		Assert.Same(audio.audioLevel, audio.audioMain.clip);
		Assert.True(audio.audioMain.isPlaying);
		audio.PlaySound("audioJump");
		// An unknown name still plays a clip, so the last two one-shots are audioJump and then
		// audioLoss.
		audio.PlaySound("noSuchSound");
		Assert.Equal(new[] { audio.audioJump, audio.audioLoss }, audio.audioEffect.playedOneShots.Skip(audio.audioEffect.playedOneShots.Count - 2));
		// Entering a room fades its ambience in from silence.
		AudioSource room = Make("Room", typeof(AudioSource)).GetComponent<AudioSource>();
		// RoomEnter is a child of the room's audio object. Its trigger starts that source and
		// fades the volume up, so 0.3 s later it plays below half volume.
		GameObject enter = Make("RoomEnter", room.transform, typeof(BoxCollider2D), typeof(EnterExit));
		Run(0.02f);
		enter.SendMessage("OnTriggerEnter2D", PlayerBox);
		Run(0.3f);
		Assert.True(room.isPlaying && room.volume < 0.5f);
		AudioSource other = Make("Water", typeof(AudioSource)).GetComponent<AudioSource>();
		// A one-second fade leaves the main volume at or below 0.025 after 2.1 s.
		audio.FadeOutAudio(1);
		Run(2.1f);
		Assert.True(audio.audioMain.volume <= 0.025f);
		Assert.True(audio.audioEffect.mute);
		Assert.True(other.mute);
		Assert.False(audio.audioMain.mute);
		// audioStrong plays for six seconds at pitch 1.1, then audioLevel returns at pitch 1.
		audio.PlaySoundIntime("audioStrong", "audioLevel", 6);
		Assert.Same(audio.audioStrong, audio.audioMain.clip);
		Run(3);
		Assert.Equal(1.1f, audio.audioMain.pitch);
		Run(3.1f);
		Assert.Same(audio.audioLevel, audio.audioMain.clip);
		Assert.Equal(1f, audio.audioMain.pitch);
		// Leaving it fades the ambience out before stopping it.
		GameObject exit = Make("RoomExit", room.transform, typeof(BoxCollider2D), typeof(EnterExit));
		exit.GetComponent<EnterExit>().enterOrExit = EnterExit.choices.Exit;
		Run(0.02f);
		exit.SendMessage("OnTriggerEnter2D", PlayerBox);
		Run(0.3f);
		// The exit fade starts from full volume, so 0.3 s in it is still above half, and 2.2 s
		// later the source has stopped.
		Assert.True(room.isPlaying && room.volume > 0.5f);
		Run(2.2f);
		Assert.False(room.isPlaying);
	}
}
