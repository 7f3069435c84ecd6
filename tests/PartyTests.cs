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
}
