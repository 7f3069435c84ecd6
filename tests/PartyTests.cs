using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PartyTests : GameTest
{
	/// <summary>A menu script with its audio sources and clips, on an object with an AudioSource.</summary>
	static T MakeMenu<T>(string name) where T : Component
	{
		GameObject g = Make(name, typeof(AudioSource), typeof(T));
		T script = g.GetComponent<T>();
		script.GetType().GetField("audioMain").SetValue(script, g.GetComponent<AudioSource>());
		script.GetType().GetField("audioEffect").SetValue(script, Make("AudioEffect", typeof(AudioSource)).GetComponent<AudioSource>());
		FillClips(script);
		return script;
	}

	static void BuildBonus()
	{
		MakeMenu<BonusMain>("BonusMain");
		for (int i = 1; i <= 3; i++) MakeText("Text", Make("Button" + i, typeof(RectTransform), typeof(Image), typeof(Button)).transform);
	}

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

	static void Click(string path) { GameObject.Find(path).GetComponent<Button>().onClick.Invoke(); }

	[Fact]
	public void BonusMenuChoosesAGameAndPlayerSelectStartsTheParty()
	{
		StandIn.RegisterScene("Bonus", BuildBonus);
		StandIn.RegisterScene("BonusPSelect", BuildPlayerSelect);
		StandIn.RegisterScene("Level7_1", () => BuildLevel("Level7_1", 3, level => Make("ChampionShip", typeof(ChampionShip))));
		StandIn.LoadScene("Bonus");
		Run(1.5f);
		Assert.Equal("bonus", ApplicationData.gameType);
		Click("Button2");
		Run(1.5f);
		Assert.Equal(2, ApplicationData.currentLevel);
		Assert.Equal("BonusPSelect", SceneManager.GetActiveScene().name);

		Run(1.5f);
		Click("PanelPlayerSelect1/Char3");
		Click("PanelPlayerSelect2/Char2");
		Assert.Equal(1f, GameObject.Find("PanelP2").GetComponent<Image>().color.r);
		All<BonusPSelectMain>()[0].GoPlay();
		Run(1.5f);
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
		Assert.Single(Application.openedURLs);
		Assert.Equal("Bonus", SceneManager.GetActiveScene().name);
	}

	/// <summary>The party level: the championship marker and the time bomb (a child that eases toward the camera).</summary>
	static void BuildParty()
	{
		BuildLevel("Level7_1", 3, level =>
		{
			Make("ObjectCheckAction", GameObject.Find("Player").transform, typeof(PlayerAction));
			Make("ChampionShip", typeof(ChampionShip));
			Make("TimeBomb", Make("TimeBombHolder", level).transform, typeof(Animator), typeof(AudioSource), typeof(EnemyTimeBomb)).GetComponent<EnemyTimeBomb>().workFor = EnemyTimeBomb.modes.ChampoinShip;
		});
	}

	[Fact]
	public void ChampionshipScoresEachPlayerAndRoundAndNamesTheWinner()
	{
		StandIn.RegisterScene("BonusPSelect", BuildPlayerSelect);
		StandIn.RegisterScene("Level7_1", BuildParty);
		StandIn.LoadScene("BonusPSelect");
		Run(1.5f);
		Click("PanelPlayerSelect2/Char2");
		All<BonusPSelectMain>()[0].GoPlay();
		Run(1.5f);
		int[,] points = { { 0, 0, 0 }, { 0, 4, 1 }, { 0, 0, 6 }, { 0, 2, 0 } };
		for (int round = 1; round <= 3; round++)
			for (int player = 1; player <= 2; player++)
			{
				Assert.Equal("Level7_1", SceneManager.GetActiveScene().name);
				Assert.Equal("bonus", ApplicationData.gameType);
				Assert.Equal(player, ApplicationData.playerModelSelect);
				EnemyTimeBomb bomb = All<EnemyTimeBomb>()[0];
				bomb.SendMessage("OnBecameVisible");
				Run(1.2f);
				Assert.Equal("ROUND " + round + " : PLAYER " + player, GameObject.Find("CanvasHUD/TextCaution").GetComponent<Text>().text);
				All<LevelMain>()[0].MakeItemPoint(points[round, player]);
				bomb.SendMessage("MakePlayerDeath");
				Run(5);
				int health = GameObject.Find("Player").GetComponent<PlayerHealth>().currentHealth;
				Assert.Equal(points[round, player] + health, ApplicationData.roundPlayerPoints[round, player]);
				string[] winners = { "NEXT PLAYER GO!", "ROUND 1 : P1 WIN", "ROUND 2 : P2 WIN", "ALL 3 ROUNDS\nTHE WINNER IS P1" };
				Assert.Equal(winners[player == 1 ? 0 : round], GameObject.Find("TextObjective").GetComponent<Text>().text);
				if (round == 3 && player == 2) break;
				Assert.NotNull(GameObject.Find("ButtonNext"));
				All<CanvasPause>()[0].NexttLevel();
				Run(1.5f);
			}
		Assert.Equal("SCORE\nROUND 1   P1=7  P2=4  [P1 WIN]\nROUND 2   P1=3  P2=9  [P2 WIN]\nROUND 3   P1=5  P2=3  [P1 WIN]", ApplicationData.scoreHistory);
		Assert.Null(GameObject.Find("ButtonNext"));
	}
}
