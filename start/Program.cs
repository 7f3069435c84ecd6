// The start example: registers the Logo scene, loads it and runs the frames, doing the engine's part that no
// script does (the cover's animation events), and prints each scene that becomes active.
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	static void Main()
	{
		StandIn.RegisterScene("Logo", () => new GameObject("LogoMain").AddComponent<LogoMain>());
		StandIn.LoadScene("Logo");
		string shown = null;
		float coverShownAt = -1;
		for (int frame = 0; frame < 1000; frame++)
		{
			string scene = SceneManager.GetActiveScene().name;
			if (scene != shown) Console.WriteLine(shown = scene);
			if (scene == "Home") return;
			Object[] covers = Object.FindObjectsOfType(typeof(CanvasCover));
			CanvasCover cover = covers.Length == 0 ? null : (CanvasCover)covers[0];
			if (cover == null) coverShownAt = -1;
			else if (coverShownAt < 0) coverShownAt = Time.time;
			else if (Time.time - coverShownAt >= 0.5f && cover.upOrDown == "down") cover.SendMessage("DoAfterDown");
			StandIn.Step();
		}
	}
}
