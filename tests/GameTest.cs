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
		// The game's settings start afresh: ApplicationData's static initializer is run again.
		System.Reflection.Emit.DynamicMethod reset = new System.Reflection.Emit.DynamicMethod("ResetApplicationData", null, Type.EmptyTypes, typeof(ApplicationData).Module, true);
		System.Reflection.Emit.ILGenerator il = reset.GetILGenerator();
		il.Emit(System.Reflection.Emit.OpCodes.Call, typeof(ApplicationData).TypeInitializer);
		il.Emit(System.Reflection.Emit.OpCodes.Ret);
		reset.Invoke(null, null);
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
		MakeMenu<HomeMain>("HomeMain");
		MakeText("TextVersion");
		MakeText("TextSpecialVersion");
		Make("ImageTitle", typeof(RectTransform), typeof(Image));
		Make("ImageBackground", typeof(RectTransform), typeof(Image));
		Make("ImageForeground", typeof(RectTransform), typeof(Image));
		MakeText("Text", Make("ButtonBonus", typeof(RectTransform), typeof(Button)).transform);
	}

	/// <summary>Gives every empty AudioClip field of a script a clip named after the field.</summary>
	protected static void FillClips(Component script)
	{
		foreach (System.Reflection.FieldInfo f in script.GetType().GetFields())
			if (f.FieldType == typeof(AudioClip) && f.GetValue(script) == null) f.SetValue(script, new AudioClip(f.Name));
	}

	/// <summary>A menu script with its audio sources and clips, on an object with an AudioSource.</summary>
	protected static T MakeMenu<T>(string name) where T : Component
	{
		GameObject g = Make(name, typeof(AudioSource), typeof(T));
		T script = g.GetComponent<T>();
		script.GetType().GetField("audioMain").SetValue(script, g.GetComponent<AudioSource>());
		script.GetType().GetField("audioEffect").SetValue(script, Make("AudioEffect", typeof(AudioSource)).GetComponent<AudioSource>());
		FillClips(script);
		return script;
	}

	/// <summary>A sprite of the given size.</summary>
	protected static GameObject MakeSprite(string name, float width, float height, Transform parent = null, params Type[] components)
	{
		GameObject g = Make(name, parent, typeof(SpriteRenderer));
		g.GetComponent<SpriteRenderer>().sprite = new Sprite(width, height);
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	/// <summary>Registers and loads a level scene (such as "Level1_2") built as its scene holds it, then runs its first
	/// frame. The current level's "WinItems" holds the given number of items; more adds the test's own objects.</summary>
	protected static void LoadLevel(string scene = "Level1_1", int items = 3, Action<Transform> more = null)
	{
		StandIn.RegisterScene(scene, () => BuildLevel(scene, items, more));
		StandIn.LoadScene(scene);
		Run(StandIn.FrameTime);
	}

	/// <summary>The objects of a level scene; more gets the current level's object.</summary>
	protected static void BuildLevel(string scene, int items, Action<Transform> more)
	{
		int part = int.Parse(scene.Substring(scene.IndexOf('_') + 1));
		int level = ApplicationData.currentLevel == 1 ? 1 + ApplicationData.numLevelInPartCurrentWorld * (part - 1) : ApplicationData.currentLevel;
		Transform all = Make("AllLevel").transform;
		Transform current = Make("Level" + level, all).transform;
		Transform winItems = Make("WinItems", current).transform;
		for (int i = 0; i < items; i++) MakeSprite("Item" + i, 1, 1, winItems, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().isTrigger = true;
		Make("WinItems", Make("Level" + (level % 12 + 1), all).transform);
		MakeSprite("Viewport", 40, 20);

		GameObject camera = Make("Main Camera", typeof(Camera), typeof(CameraFollow));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		GameObject player = MakeSprite("Player", 1, 1.5f, null, typeof(Rigidbody2D), typeof(Animator), typeof(PlayerControl), typeof(PlayerHealth));
		player.tag = "Player";
		player.transform.position = new Vector3(-5, 0, 0);

		GameObject main = Make("LevelMain", typeof(LevelCondiotion), typeof(AudioSource), typeof(LevelMain), typeof(LevelAudio), typeof(LevelCamera), typeof(CanvasPause));
		LevelAudio audio = main.GetComponent<LevelAudio>();
		audio.audioMain = main.GetComponent<AudioSource>();
		audio.audioEffect = Make("AudioEffect", typeof(AudioSource)).GetComponent<AudioSource>();
		FillClips(audio);
		main.GetComponent<LevelCamera>().MainCamera = camera.GetComponent<Camera>();
		LevelMain levelMain = main.GetComponent<LevelMain>();
		levelMain.rainy = StandIn.MakePrefab(Make("ParticleRain", typeof(Rainy)));
		levelMain.windy = StandIn.MakePrefab(Make("ParticleWind", typeof(Windy)));
		levelMain.rainy.GetComponent<Rainy>().enabled = false;
		levelMain.windy.GetComponent<Windy>().enabled = false;
		foreach (string particle in new[] { "particleCard", "particleShiny", "particleShinyBig", "particleGarbage", "particleBubbleSmall", "particleExplosion", "particleBlockBreak" })
			typeof(LevelMain).GetField(particle).SetValue(levelMain, StandIn.MakePrefab(Make(particle, typeof(ParticleSystem), typeof(ParticleSystemAutoDestroy))));
		levelMain.itemGift = StandIn.MakePrefab(MakeSprite("ItemGift", 1, 1, null, typeof(Rigidbody2D), typeof(BoxCollider2D)));

		Transform hud = Make("CanvasHUD", typeof(RectTransform)).transform;
		Transform hearts = Make("PanelHeartHealth", hud, typeof(RectTransform)).transform;
		for (int i = 1; i <= 5; i++) Make("ImageHeart" + i, hearts, typeof(RectTransform), typeof(RawImage));
		MakeText("TextSuccessIndicator", hud);
		MakeText("TextCaution", hud);
		Transform pause = Make("CanvasPause", typeof(RectTransform)).transform;
		Transform objective = Make("PanelObjective", pause, typeof(RectTransform)).transform;
		MakeText("TextObjective", objective);
		MakeText("TextLevel", objective);
		MakeText("TextObjectiveIndicator", objective);
		Make("ImageObjective", objective, typeof(RectTransform), typeof(Image));
		foreach (string button in new[] { "ButtonNext", "ButtonResume", "ButtonRestart", "ButtonQuit" }) Make(button, pause, typeof(RectTransform), typeof(Button));
		MakeText("TextOnBoard", Make("ImageBoard", pause, typeof(RectTransform), typeof(Image)).transform);
		Transform stars = Make("PanelStar", pause, typeof(RectTransform)).transform;
		for (int i = 1; i <= 3; i++) Make("Star" + i, stars, typeof(RectTransform), typeof(RawImage));
		if (more != null) more(current);
	}
}
