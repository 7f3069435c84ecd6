// A plain stand-in for the Unity engine: renderers, cameras, animators, sound and particles keep the values set
// on them and give them back; nothing is drawn, animated or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A blank placeholder image with a size in world units.</summary>
	public class Sprite : Object
	{
		public Vector2 size;
		public Sprite(float width, float height) { size = new Vector2(width, height); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		/// <summary>
		/// Gives a zero-size box at the object's position, unlike Unity, where a renderer's bounds
		/// enclose what it draws.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
		public override Bounds bounds
		{
			get
			{
				Vector2 size = sprite == null ? Vector2.zero : sprite.size;
				Vector3 scale = transform.lossyScale;
				// Bounds are the sprite's size times lossyScale, centred on the position, and
				// ignore rotation, unlike Unity, whose bounds enclose the rotated sprite.
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0));
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect = 16f / 9f;
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); } }
		public static Camera[] allCameras
		{
			get { return StandIn.ActiveObjects().SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray(); }
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		public readonly List<string> triggers = new List<string>();
		public string playingState;
		public float playingTime;

		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		/// <summary>
		/// Triggers are only recorded and never cleared, unlike Unity, where a transition consumes
		/// them.
		/// </summary>
		public void SetTrigger(string name) { triggers.Add(name); }
		public float GetLayerWeight(int layer) { float v; return layerWeights.TryGetValue(layer, out v) ? v : (layer == 0 ? 1 : 0); }
		public void SetLayerWeight(int layer, float weight) { layerWeights[layer] = weight; }
		public void Play(string stateName, int layer, float normalizedTime) { playingState = stateName; playingTime = normalizedTime; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		float level = 1;
		public AudioClip clip;
		public bool loop, mute;
		public float pitch = 1;
		public readonly List<AudioClip> playedOneShots = new List<AudioClip>();
		public bool isPlaying { get; private set; }
		public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { playedOneShots.Add(clip); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class ParticleSystem : Component
	{
		public class MainModule
		{
			public float duration = 5;
			public float startLifetimeMultiplier = 5;
		}
		public MainModule main { get; } = new MainModule();
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
