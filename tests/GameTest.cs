// Shared test helper: a fresh run of the stand-in for each test, and builders for the objects a scene holds.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[Xunit.Collection("engine")]
public abstract class GameTest
{
	protected GameTest()
	{
		StandIn.Reset();
		typeof(ApplicationData).TypeInitializer.Invoke(null, null);
	}

	/// <summary>An object with the given components, under an optional parent.</summary>
	protected static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}
	protected static GameObject Make(string name, params Type[] components) { return Make(name, null, components); }

	/// <summary>A UI object with a RectTransform and a Text.</summary>
	protected static Text MakeText(string name, Transform parent = null)
	{
		GameObject g = Make(name, parent, typeof(RectTransform), typeof(Text));
		return g.GetComponent<Text>();
	}

	protected static T[] All<T>() where T : Component { return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

	/// <summary>Runs frames, delivering the cover's animation event once its animation has run half a second in each direction.</summary>
	protected static void Run(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / StandIn.FrameTime); i++)
		{
			foreach (CanvasCover cover in All<CanvasCover>())
			{
				string phase = cover.upOrDown == "down" ? "DoAfterDown" : "DoAfterUp";
				Tuple<string, float> seen;
				if (!coverPhase.TryGetValue(cover, out seen) || seen.Item1 != phase) coverPhase[cover] = Tuple.Create(phase, Time.time);
				else if (seen.Item2 >= 0 && Time.time - seen.Item2 >= 0.5f)
				{
					coverPhase[cover] = Tuple.Create(phase, -1f);
					cover.SendMessage(phase);
				}
			}
			StandIn.Step();
		}
	}
	static readonly System.Collections.Generic.Dictionary<CanvasCover, Tuple<string, float>> coverPhase = new System.Collections.Generic.Dictionary<CanvasCover, Tuple<string, float>>();

	/// <summary>The Home scene's objects.</summary>
	protected static void BuildHome()
	{
		GameObject main = Make("HomeMain", typeof(AudioSource), typeof(HomeMain));
		HomeMain home = main.GetComponent<HomeMain>();
		home.audioMain = main.GetComponent<AudioSource>();
		home.audioEffect = Make("AudioEffect", typeof(AudioSource)).GetComponent<AudioSource>();
		home.audioClick = new AudioClip("click");
		home.audioSpawn = new AudioClip("spawn");
		MakeText("TextVersion");
		MakeText("TextSpecialVersion");
		Make("ImageTitle", typeof(RectTransform), typeof(Image));
		Make("ImageBackground", typeof(RectTransform), typeof(Image));
		Make("ImageForeground", typeof(RectTransform), typeof(Image));
		MakeText("Text", Make("ButtonBonus", typeof(RectTransform), typeof(Button)).transform);
	}
}
