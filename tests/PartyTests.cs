/*
 * Covers the bonus party mode. The Bonus menu picks a game, player select assigns characters to up
 * to three panels, and Level7_1 runs rounds in which each chosen player takes one turn. Scenes are
 * registered as builders and loaded by name. BuildParty adds a ChampionShip marker and a time bomb
 * in championship mode. PlayTurn drives one turn by sending the bomb its visibility and death
 * messages and scoring through LevelMain.MakeItemPoint. Turn order, round winners and the score
 * history are read back from ApplicationData statics and the HUD texts.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PartyTests : GameTest
{
	/// <summary>
	/// Three buttons with text children; the facts below click the second one.
	/// </summary>
	static void BuildBonus()
	{
		MakeMenu<BonusMain>("BonusMain");
		for (int i = 1; i <= 3; i++) MakeText("Text", Make("Button" + i, typeof(RectTransform), typeof(Image), typeof(Button)).transform);
	}

	/// <summary>
	/// Three panels PanelP1 to PanelP3, each with a PanelPlayerSelectN holding the character
	/// buttons Char1 to Char3.
	/// </summary>
	static void BuildPlayerSelect()
	{
		MakeMenu<BonusPSelectMain>("BonusPSelectMain");
		for (int i = 1; i <= 3; i++)
		{
			Make("PanelP" + i, typeof(RectTransform), typeof(Image));
			Transform select = Make("PanelPlayerSelect" + i, typeof(RectTransform)).transform;
			for (int k = 1; k <= 3; k++) Make("Char" + k, select, typeof(RectTransform), typeof(Image), typeof(Button));
		}
	}

	/// <summary>
	/// Takes a path such as PanelPlayerSelect1/Char3 and invokes that button's listeners.
	/// </summary>
	static void Click(string path) { GameObject.Find(path).GetComponent<Button>().onClick.Invoke(); }

	[Fact]
	public void BonusMenuChoosesAGameAndPlayerSelectStartsTheParty()
	{
		StandIn.RegisterScene("Bonus", BuildBonus);
		StandIn.RegisterScene("BonusPSelect", BuildPlayerSelect);
		StandIn.RegisterScene("Level7_1", () => BuildLevel("Level7_1", 3, level => Make("ChampionShip", typeof(ChampionShip))));
		StandIn.LoadScene("Bonus");
		// The Bonus scene sets gameType to bonus; the 1.5 s runs let each scene change finish.
		Run(1.5f);
		Assert.Equal("bonus", ApplicationData.gameType);
		Click("Button2");
		Run(1.5f);
		Assert.Equal(2, ApplicationData.currentLevel);
		Assert.Equal("BonusPSelect", SceneManager.GetActiveScene().name);

		Run(1.5f);
		// Player 1 picks character 3 and player 2 picks character 2, which sets panel 2's red
		// channel to 1.
		Click("PanelPlayerSelect1/Char3");
		Click("PanelPlayerSelect2/Char2");
		Assert.Equal(1f, GameObject.Find("PanelP2").GetComponent<Image>().color.r);
		All<BonusPSelectMain>()[0].GoPlay();
		Run(1.5f);
		// Two players joined: allPlayer lists them as [1][2], the last player is 2, and play
		// starts with player 1's character 3.
		Assert.Equal("[1][2]", ApplicationData.allPlayer);
		Assert.Equal(2, ApplicationData.lastPlayer);
		Assert.Equal(3, ApplicationData.currentPlayerChar);
		Assert.Equal("Level7_1", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void DemoBonusMenuOpensTheStoreInstead()
	{
		ApplicationData.gameVersion = 1; // as Home sets it in a demo build
		StandIn.RegisterScene("Bonus", BuildBonus);
		StandIn.RegisterScene("BonusPSelect", BuildPlayerSelect);
		StandIn.LoadScene("Bonus");
		Run(1.5f);
		Click("Button2");
		Run(1.5f);
		// In the demo, the second game opens one store URL and the Bonus scene stays active.
		Assert.Single(Application.openedURLs);
		Assert.Equal("Bonus", SceneManager.GetActiveScene().name);
	}

	/// <summary>The party level: the championship marker and the time bomb (a child that eases toward the camera).</summary>
	static void BuildParty()
	{
		BuildLevel("Level7_1", 3, level =>
		{
			Make("ChampionShip", typeof(ChampionShip));
			// The bomb's holder is a child of the level root, and the bomb runs in championship
			// mode.
			Make("TimeBomb", Make("TimeBombHolder", level).transform, typeof(Animator), typeof(AudioSource), typeof(EnemyTimeBomb)).GetComponent<EnemyTimeBomb>().workFor = EnemyTimeBomb.modes.ChampoinShip;
		});
	}

	/// <summary>Player select with the given character buttons clicked, then GoPlay into the party level.</summary>
	static void StartParty(params string[] clicks)
	{
		StandIn.RegisterScene("BonusPSelect", BuildPlayerSelect);
		StandIn.RegisterScene("Level7_1", BuildParty);
		StandIn.LoadScene("BonusPSelect");
		Run(1.5f);
		// Clicks are applied in order, so clicking the same button twice toggles that panel off
		// again.
		foreach (string click in clicks) Click(click);
		All<BonusPSelectMain>()[0].GoPlay();
		Run(1.5f);
	}

	/// <summary>One player's turn: the bomb shows up, the player scores, the bomb's animation ends the round; gives the
	/// banner's text, then the board's.</summary>
	static string PlayTurn(int points)
	{
		// OnBecameVisible starts the turn; 1.2 s later the caution banner names the round and the
		// player.
		EnemyTimeBomb bomb = All<EnemyTimeBomb>()[0];
		bomb.SendMessage("OnBecameVisible");
		Run(1.2f);
		string banner = GameObject.Find("CanvasHUD/TextCaution").GetComponent<Text>().text;
		// Scores the given points, then MakePlayerDeath on the bomb ends the turn; 5 s lets the
		// board update.
		All<LevelMain>()[0].MakeItemPoint(points);
		bomb.SendMessage("MakePlayerDeath");
		Run(5);
		// Joined with '|' so one assertion checks both texts.
		return banner + "|" + GameObject.Find("TextObjective").GetComponent<Text>().text;
	}

	static void Next()
	{
		// Next on the pause canvas moves the party on to the next turn.
		All<CanvasPause>()[0].NexttLevel();
		Run(1.5f);
	}

	[Fact]
	public void ChampionshipScoresEachPlayerAndRoundAndNamesTheWinner()
	{
		StartParty("PanelPlayerSelect2/Char2");
		// Indexed as points[round, player]; row 0 and column 0 are unused. A turn's stored total
		// is its points plus the health left. In round 1, P1 scores 4 and P2 scores 1, giving the
		// 7 and 4 in the history, so each keeps 3 health.
		int[,] points = { { 0, 0, 0 }, { 0, 4, 1 }, { 0, 0, 6 }, { 0, 2, 0 } };
		// boards[0] is the text after player 1's turn. boards[round] is the text after player 2's
		// turn, which decides the round; the last one adds the overall winner.
		string[] boards = { "NEXT PLAYER GO!", "ROUND 1 : P1 WIN", "ROUND 2 : P2 WIN", "ALL 3 ROUNDS\nTHE WINNER IS P1" };
		for (int round = 1; round <= 3; round++)
			for (int player = 1; player <= 2; player++)
			{
				// Every turn except the first is reached through Next.
				if (round + player > 2) Next();
				Assert.Equal("Level7_1", SceneManager.GetActiveScene().name);
				Assert.Equal("bonus", ApplicationData.gameType);
				Assert.Equal(player, ApplicationData.playerModelSelect);
				Assert.Equal("ROUND " + round + " : PLAYER " + player + "|" + boards[player == 1 ? 0 : round], PlayTurn(points[round, player]));
				Assert.Equal(points[round, player] + GameObject.Find("Player").GetComponent<PlayerHealth>().currentHealth, ApplicationData.roundPlayerPoints[round, player]);
			}
		Assert.Equal("SCORE\nROUND 1   P1=7  P2=4  [P1 WIN]\nROUND 2   P1=3  P2=9  [P2 WIN]\nROUND 3   P1=5  P2=3  [P1 WIN]", ApplicationData.scoreHistory);
		// After the last round, the pause canvas has no Next button.
		Assert.Null(GameObject.Find("ButtonNext"));
	}

	[Fact]
	public void PlayerSelectTogglesAndTheRoundSkipsAnEmptyPanelAndSharesATie()
	{
		// Panel 2 is clicked twice and so left empty. Panels 3 and 1 pick characters 3 and 1,
		// giving the players [1][3].
		StartParty("PanelPlayerSelect2/Char2", "PanelPlayerSelect2/Char2", "PanelPlayerSelect3/Char3", "PanelPlayerSelect1/Char1");
		Assert.Equal("[1][3]", ApplicationData.allPlayer);
		Assert.Equal(new[] { 0, 1, 0, 3 }, ApplicationData.playerCharSelects);
		Assert.Equal("ROUND 1 : PLAYER 1|NEXT PLAYER GO!", PlayTurn(1));
		// After player 1, playerTime is 3, skipping the empty panel 2. Both players score 1 with
		// the same health, so round 1 is shared and roundTime moves on to 2.
		Assert.Equal(3, ApplicationData.playerTime);
		Next();
		Assert.Equal(3, ApplicationData.playerModelSelect);
		Assert.Equal("ROUND 1 : PLAYER 3|ROUND 1 : P1,P3 WIN", PlayTurn(1));
		Assert.Equal(2, ApplicationData.roundTime);
	}

	[Fact]
	public void EndingRunsTheCreditsThenOffersTheWayHome()
	{
		StandIn.RegisterScene("Home", BuildHome);
		StandIn.RegisterScene("EndScene", () =>
		{
			EndSceneMain end = MakeMenu<EndSceneMain>("EndSceneMain");
			end.mainCamera = Make("Main Camera", typeof(Camera)).GetComponent<Camera>();
			end.textCaution = MakeText("TextCaution").gameObject;
			end.panelNavButton = Make("PanelNavButton", typeof(RectTransform));
			end.panelNavButton.SetActive(false);
			end.particleShinyBig = StandIn.MakePrefab(Make("ParticleShinyBig", typeof(ParticleSystem)));
			end.prefabPlayer = StandIn.MakePrefab(Make("Player", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator)));
			// The four boss prefabs are assigned by field name through reflection.
			foreach (string boss in new[] { "prefabBoss1", "prefabBoss2", "prefabBoss3", "prefabBoss4" })
				typeof(EndSceneMain).GetField(boss).SetValue(end, StandIn.MakePrefab(Make(boss, typeof(Rigidbody2D), typeof(Animator))));
		});
		StandIn.LoadScene("EndScene");
		EndSceneMain ending = All<EndSceneMain>()[0];
		Text text = ending.textCaution.GetComponent<Text>();
		System.Collections.Generic.List<string> credits = new System.Collections.Generic.List<string>();
		// Steps one frame at a time, for up to 5000 frames, recording each new non-empty caution
		// text until THE END appears.
		for (int i = 0; i < 5000 && text.text != "THE END"; i++)
		{
			Run(StandIn.FrameTime);
			if (text.text != "" && (credits.Count == 0 || credits[credits.Count - 1] != text.text)) credits.Add(text.text);
		}
		Assert.Equal("We give you a winner.", credits[0]);
		// The eighth distinct text is THE END and nothing follows it; seven Animator components
		// exist by then.
		Assert.Equal(new[] { "THE END" }, credits.GetRange(7, credits.Count - 7));
		Assert.Equal(7, All<Animator>().Length);
		Assert.False(ending.panelNavButton.activeSelf);
		// About eight more seconds bring up the navigation panel; MakePause hides it again.
		Run(8.1f);
		Assert.True(ending.panelNavButton.activeSelf);
		ending.MakePause();
		Assert.False(ending.panelNavButton.activeSelf);
		ending.GoHome();
		Run(1.5f);
		Assert.Equal("Home", SceneManager.GetActiveScene().name);
	}
}
