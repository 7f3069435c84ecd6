/*
 * Drives the menu scenes (Home, Option, Audio, Help, Touch and Lobby), each of which the tests
 * build in code. Every scene is registered with StandIn.RegisterScene as a builder, loaded by
 * name, and given a short Run so its components start before anything is clicked. Buttons are
 * pressed by invoking onClick or by calling the menu component's public methods. Results are read
 * from PlayerPrefs, ApplicationData, Application.openedURLs and the active scene name. FullEdition
 * registers fourteen extra scenes, so later loads in the same fact behave as the full edition,
 * while facts without it run as the demo. BuildLobby and BuildGamePad assemble the object trees
 * that the Lobby and touch components look up by name.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	static string Active { get { return SceneManager.GetActiveScene().name; } }
	/// <summary>
	/// Throws if no object has that name; a name with '/' finds a child by its path under a root
	/// object.
	/// </summary>
	static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	/// <summary>
	/// Calls the button's listeners directly, without any pointer event.
	/// </summary>
	static void Click(Transform button) { button.GetComponent<Button>().onClick.Invoke(); }
	/// <summary>Registers enough other scenes for the full edition: fewer than 15 in the build is the demo.</summary>
	static void FullEdition() { for (int i = 0; i < 14; i++) StandIn.RegisterScene("Other" + i, () => { }); }

	[Fact]
	public void HomeInTheDemoSendsBonusToTheStoreMutesSavedMusicAndTogglesTheUnlockCheat()
	{
		// MuteSoundMain 2 is the saved muted-music state, and Home is expected to mute its main
		// source from it.
		PlayerPrefs.SetInt("MuteSoundMain", 2);
		StandIn.RegisterScene("Home", BuildHome);
		StandIn.LoadScene("Home");
		Run(0.1f);
		HomeMain home = All<HomeMain>()[0];
		Assert.Equal("Demo Version", Find<Text>("TextVersion").text);
		Assert.Equal("FULL", GameObject.Find("ButtonBonus").transform.GetChild(0).GetComponent<Text>().text);
		Assert.True(home.audioMain.mute);
		home.GoBonus();
		Assert.StartsWith("market://", Assert.Single(Application.openedURLs));
		// Five MakeUnlockMode calls set isCheatUnlock to 1, and five more delete the key again.
		for (int i = 0; i < 5; i++) home.MakeUnlockMode();
		Assert.Equal(1, PlayerPrefs.GetInt("isCheatUnlock"));
		for (int i = 0; i < 5; i++) home.MakeUnlockMode();
		Assert.False(PlayerPrefs.HasKey("isCheatUnlock"));
		int sounds = home.audioEffect.playedOneShots.Count;
		// The second GoLobby call adds no one-shot, so the click sound plays only once.
		home.GoLobby();
		home.GoLobby();
		Assert.Equal(sounds + 1, home.audioEffect.playedOneShots.Count);
		Run(1);
		Assert.Equal("Lobby", Active);
	}

	[Fact]
	public void AudioSettingsAreSavedAndClearSaveUndoesThemOnlyWhenConfirmed()
	{
		// Option's confirm panel holds the ConfirmClearSave child and starts inactive.
		StandIn.RegisterScene("Option", () =>
		{
			OptionMain option = MakeMenu<OptionMain>("OptionMain");
			option.panelConfirm = Make("PanelConfirm");
			Make("PanelClearSave", option.panelConfirm.transform, typeof(ConfirmClearSave));
			option.panelConfirm.SetActive(false);
		});
		StandIn.RegisterScene("Audio", () =>
		{
			AudioMain audio = MakeMenu<AudioMain>("AudioMain");
			audio.toggleMusic = Make("ToggleMusic", typeof(Toggle));
			audio.toggleSound = Make("ToggleSound", typeof(Toggle));
			Make("SliderAudioMain", typeof(Slider));
		});
		StandIn.RegisterScene("Help", () => MakeMenu<HelpMain>("HelpMain"));
		StandIn.LoadScene("Option");
		Run(0.1f);
		All<OptionMain>()[0].GoAudio();
		Run(1);
		Assert.Equal("Audio", Active);
		AudioMain audioMain = All<AudioMain>()[0];
		// The slider is set before SetAudio reads it. SetAudio saves 0.4 as AudioMainVolumn and
		// applies it to AudioListener.volume.
		Find<Slider>("SliderAudioMain").value = 0.4f;
		audioMain.SetAudio();
		// Turning the music toggle off saves MuteSoundMain 2; turning the sound toggle on saves
		// MuteSoundEffect 1.
		audioMain.toggleMusic.GetComponent<Toggle>().isOn = false;
		audioMain.SetMuteMusic();
		audioMain.toggleSound.GetComponent<Toggle>().isOn = true;
		audioMain.SetMuteSound();
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("AudioMainVolumn"));
		Assert.Equal(0.4f, AudioListener.volume);
		Assert.Equal(2, PlayerPrefs.GetInt("MuteSoundMain"));
		Assert.Equal(1, PlayerPrefs.GetInt("MuteSoundEffect"));
		audioMain.GoOption();
		Run(1);
		Assert.Equal("Option", Active);
		OptionMain optionMain = All<OptionMain>()[0];
		Assert.True(optionMain.audioMain.mute);
		// ShowConfirm opens the panel. Cancel closes it and keeps the keys. DeleteAll closes it,
		// removes the audio keys, unmutes the music and sets the listener volume back to 1.
		optionMain.ShowConfirm("");
		Run(0.1f);
		ConfirmClearSave confirm = All<ConfirmClearSave>()[0];
		confirm.Cancel();
		Assert.False(optionMain.panelConfirm.activeSelf);
		Assert.True(PlayerPrefs.HasKey("MuteSoundMain"));
		optionMain.ShowConfirm("");
		confirm.DeleteAll();
		Assert.False(optionMain.panelConfirm.activeSelf);
		Assert.False(PlayerPrefs.HasKey("MuteSoundMain") || PlayerPrefs.HasKey("MuteSoundEffect") || PlayerPrefs.HasKey("AudioMainVolumn"));
		Assert.False(optionMain.audioMain.mute);
		Assert.Equal(1, AudioListener.volume);
		optionMain.GoHelp();
		Run(1);
		Assert.Equal("Help", Active);
		All<HelpMain>()[0].GoHome();
		Run(1);
		Assert.Equal("Home", Active);
	}

	[Fact]
	public void AMovedAndScaledPadControlIsPutBackInALevelUnderACommaCultureAndHidingRemovesThePad()
	{
		// German culture uses a comma as the decimal separator, so the saved pad positions are
		// checked under a culture-dependent number format. The finally block restores the culture
		// for the facts that follow.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			// One builder makes both scenes; with inSetting true it adds TouchAdjustment to each
			// control and the show/hide label.
			StandIn.RegisterScene("Touch", () => BuildGamePad(true));
			StandIn.RegisterScene("Level1_1", () => BuildGamePad(false));
			StandIn.LoadScene("Touch");
			Run(0.1f);
			TouchAdjustment jump = Find<TouchAdjustment>("CanvasGamePad/ButtonJump");
			// The press at (10, 10) fixes the grab offset. Moving to (130.5, 80.25) is expected to
			// put the button at 130.5 − 10 = 120.5 and 80.25 − 10 = 70.25, values whose fractions
			// must survive saving and reloading.
			Input.mousePosition = new Vector3(10, 10, 0);
			jump.GetMarginMove();
			Input.mousePosition = new Vector3(130.5f, 80.25f, 0);
			jump.MovePosition();
			jump.SavePostion();
			// Expand changes the scaler's scaleFactor; that value is read here and must come back
			// unchanged in the level.
			jump.Expand();
			float scale = Find<CanvasScaler>("CanvasGamePad").scaleFactor;
			StandIn.LoadScene("Level1_1");
			Run(0.1f);
			Assert.Equal(new Vector3(120.5f, 70.25f, 0), GameObject.Find("CanvasGamePad/ButtonJump").transform.position);
			Assert.Equal(scale, Find<CanvasScaler>("CanvasGamePad").scaleFactor);
			StandIn.LoadScene("Touch");
			Run(0.1f);
			// Hide turns the label to SHOW, and the next level load then has no pad canvas.
			Find<TouchAdjustment>("CanvasGamePad/ButtonJump").Hide();
			Assert.Equal("SHOW", Find<Text>("TextShowHide").text);
			StandIn.LoadScene("Level1_1");
			Run(0.1f);
			Assert.Null(GameObject.Find("CanvasGamePad"));
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void LobbyOpensSavedLevelsShowsStarsAndTheCheatOpensAllButTheStarLockedBoss()
	{
		// Levels 1-2, 1-3 and 1-12 are saved as open. The first level is open without a key, and
		// only the first three buttons unlock, so level 1-12 stays locked.
		PlayerPrefs.SetInt("Level1-2", 1);
		PlayerPrefs.SetInt("Level1-3", 1);
		PlayerPrefs.SetInt("Level1-12", 1);
		PlayerPrefs.SetInt("LevelScore1-2", 2);
		StandIn.RegisterScene("Lobby", BuildLobby);
		StandIn.LoadScene("Lobby");
		Run(0.1f);
		LobbyButton[] levels = LevelButtons();
		Assert.Equal(new[] { 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, levels.Select(b => b.isUnlocked));
		// Two stars are saved for level 1-2. Its second star turns white, the third keeps the
		// half-transparent color from BuildLobby, and TextStar shows the total of 2.
		Assert.Equal(Color.white, levels[1].instanceImageStar2.GetComponent<Image>().color);
		Assert.NotEqual(Color.white, levels[1].instanceImageStar3.GetComponent<Image>().color);
		Assert.Equal("2", Find<Text>("TextStar").text);

		// The unlock cheat opens levels 1 to 11; level 12 still needs stars and shows x21.
		PlayerPrefs.SetInt("isCheatUnlock", 1);
		StandIn.LoadScene("Lobby");
		Run(0.1f);
		levels = LevelButtons();
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0 }, levels.Select(b => b.isUnlocked));
		Assert.Equal("x21", levels[11].instanceTextStarLock.text);
		// Clicking the sixth button opens the confirm panel with LEVEL 1 - 6 and that level's
		// objective.
		Click(levels[5].transform);
		Assert.Equal("LEVEL 1 - 6", Find<Text>("TextLevelConfirm").text);
		Assert.Equal("Catch ? Flying Balls.", Find<Text>("TextObjectiveConfirm").text);
		Run(0.1f);
		// GoLevel for level 6 loads Level1_2 and sets currentLevel to 6, so the scene name and the
		// level number differ.
		All<ConfirmGo>()[0].GoLevel();
		Run(2);
		Assert.Equal("Level1_2", Active);
		Assert.Equal(6, ApplicationData.currentLevel);

		// In an episode build the Lobby shows its episode's objective, not that of the last level's base.
		FullEdition();
		StandIn.LoadScene("Lobby");
		Run(0.1f);
		ApplicationData.gameWorldBase = 100; // the base SetGameEpisode gives episode A's product name
		// nextWorld moves the Lobby to the following world before the third level button is
		// clicked.
		All<LobbySelect>()[0].nextWorld();
		Click(LevelButtons()[2].transform);
		Assert.Equal("Set ? Birds free.", Find<Text>("TextObjectiveConfirm").text);
	}

	[Fact]
	public void CharacterAndWeatherChoicesAreSavedAndTheDemoSendsOtherChoicesToTheDemoLevel()
	{
		StandIn.RegisterScene("Lobby", BuildLobby);
		StandIn.LoadScene("Lobby");
		Run(0.1f);
		// A weather choice is saved as its 1-based child index, and the Lobby stays open.
		Click(GameObject.Find("PanelWeatherSelect").transform.GetChild(0));
		Run(1);
		Assert.Equal(1, PlayerPrefs.GetInt("WeatherSelect"));
		Assert.Equal("Lobby", Active);
		// In the demo, choosing the second character saves 2 and sends the player to LevelDemo.
		Click(GameObject.Find("PanelPlayerSelect").transform.GetChild(1));
		Assert.Equal(2, PlayerPrefs.GetInt("PlayerModelSelect"));
		Run(1);
		Assert.Equal("LevelDemo", Active);

		FullEdition();
		StandIn.LoadScene("Lobby");
		Run(0.1f);
		// In the full edition, the third weather saves 3 and is named IN A WINDY DAY.
		Click(GameObject.Find("PanelWeatherSelect").transform.GetChild(2));
		Assert.Equal(3, PlayerPrefs.GetInt("WeatherSelect"));
		Assert.Equal("IN A WINDY DAY", Find<Text>("TextWeather").text);
		// Both random buttons save 99 as the choice.
		All<PlayerSelect>()[0].RandomPlayerSelect();
		All<WeatherSelect>()[0].RandomWeatherSelect();
		Assert.Equal(99, PlayerPrefs.GetInt("PlayerModelSelect"));
		Assert.Equal(99, PlayerPrefs.GetInt("WeatherSelect"));
		// In the full edition, picking character 2 saves it and stays in the Lobby.
		Click(GameObject.Find("PanelPlayerSelect").transform.GetChild(1));
		Run(1);
		Assert.Equal(2, PlayerPrefs.GetInt("PlayerModelSelect"));
		Assert.Equal("Lobby", Active);
	}

	/// <summary>
	/// Builds the pad canvas with a left control and a jump control. In setting mode the controls
	/// get TouchAdjustment and a TextShowHide label is added, and DestroyCanvasGamePad is told
	/// which mode it is in.
	/// </summary>
	static void BuildGamePad(bool inSetting)
	{
		GameObject pad = Make("CanvasGamePad", typeof(RectTransform), typeof(CanvasScaler), typeof(DestroyCanvasGamePad));
		pad.GetComponent<DestroyCanvasGamePad>().isInSettingMode = inSetting;
		foreach (string control in new[] { "ButtonLeft", "ButtonJump" })
		{
			GameObject c = Make(control, pad.transform, typeof(RectTransform), typeof(Image));
			if (inSetting) c.AddComponent<TouchAdjustment>();
		}
		if (inSetting) MakeText("TextShowHide");
	}

	/// <summary>
	/// Reads PanelLevelSelect's children in order, so index 0 is the first level's button.
	/// </summary>
	static LobbyButton[] LevelButtons() { return GameObject.Find("PanelLevelSelect").transform.Cast<Transform>().Select(t => t.GetComponent<LobbyButton>()).ToArray(); }

	/// <summary>The Lobby scene: level select with twelve levels, confirm panel, character and weather panels.</summary>
	static void BuildLobby()
	{
		LobbyMain lobby = MakeMenu<LobbyMain>("LobbyMain");
		lobby.panelConfirm = Make("PanelConfirm");
		Make("PanelConfirmGo", lobby.panelConfirm.transform, typeof(ConfirmGo));
		MakeText("TextLevelConfirm", lobby.panelConfirm.transform);
		MakeText("TextObjectiveConfirm", lobby.panelConfirm.transform);
		lobby.panelConfirm.SetActive(false);
		MakeText("TextLand");
		MakeText("TextStar");
		foreach (string b in new[] { "ButtonPrev", "ButtonNext" }) MakeText("Text", Make(b, typeof(RectTransform), typeof(Button)).transform);

		LobbySelect select = Make("PanelLevelSelect", typeof(RectTransform), typeof(LobbySelect)).GetComponent<LobbySelect>();
		// Twelve level entries, one per button, each left at default values.
		select.listLevel = Enumerable.Range(0, 12).Select(i => new LobbySelect.ClassLevel()).ToList();
		GameObject button = Make("ButtonLevel", typeof(RectTransform), typeof(Image), typeof(Button), typeof(LobbyButton));
		LobbyButton lb = button.GetComponent<LobbyButton>();
		lb.instanceTextLevel = MakeText("TextLevel", button.transform);
		lb.instanceTextStarLock = MakeText("TextStarLock", button.transform);
		lb.instanceImageLock = Make("ImageLock", button.transform);
		lb.instanceImageStarLock = Make("ImageStarLock", button.transform);
		lb.instancePanel = Make("Panel", button.transform);
		lb.instanceImageFlag = Make("ImageFlag", button.transform, typeof(RawImage));
		GameObject[] stars = Enumerable.Range(1, 3).Select(i => Make("ImageStar" + i, button.transform, typeof(Image))).ToArray();
		// Stars start as half-transparent black, so a lit star shows up by turning white.
		foreach (GameObject s in stars) s.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
		lb.instanceImageStar1 = stars[0]; lb.instanceImageStar2 = stars[1]; lb.instanceImageStar3 = stars[2];
		// The finished button becomes the prefab LobbySelect uses for its level buttons.
		select.ButtonLobby = StandIn.MakePrefab(button);

		PlayerSelect player = Make("PanelPlayerSelect", typeof(PlayerSelect)).GetComponent<PlayerSelect>();
		WeatherSelect weather = Make("PanelWeatherSelect", typeof(WeatherSelect)).GetComponent<WeatherSelect>();
		player.toggleRandomCharacter = Make("ButtonRandomCharacter", typeof(Button));
		weather.toggleRandomWeather = Make("ButtonRandomWeather", typeof(Button));
		// Each random toggle gets a Text and an Image child.
		foreach (GameObject random in new[] { player.toggleRandomCharacter, weather.toggleRandomWeather })
		{
			MakeText("Text", random.transform);
			Make("Image", random.transform, typeof(Image));
		}
		// Three character buttons and three weather buttons go under their panels, so children 0,
		// 1 and 2 stand for choices 1, 2 and 3.
		for (int i = 1; i <= 3; i++)
		{
			Make("ButtonCharacter" + i, player.transform, typeof(Image), typeof(Button));
			Make("ButtonWeather" + i, weather.transform, typeof(Image), typeof(Button));
		}
		MakeText("TextWeather");
	}
}
