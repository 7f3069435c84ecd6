using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void LevelSetupReadsTheSceneName()
	{
		LoadLevel("Level2_1", 3);
		Run(1);
		Assert.Equal(2, ApplicationData.currentWorld);
		Assert.Equal(1, ApplicationData.currentLevel);
		Assert.Equal(3, ApplicationData.numPointForWin);
		Assert.Equal("0/3", GameObject.Find("TextSuccessIndicator").GetComponent<Text>().text);
	}
}
