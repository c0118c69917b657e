// Stand-in for UnityEngine (rendering, audio, assets): SpriteRenderer, CanvasGroup, ParticleSystem, audio, Sprite, TextAsset...; nothing drawn or heard, state kept.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[field: SerializeField] public bool enabled { get; set; } = true;
	}

	public class SpriteRenderer : Renderer
	{
		[field: SerializeField] public Sprite sprite { get; set; }
		[field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
		[field: SerializeField] public Color color { get; set; } = Color.white;
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { rect = rect };
	}

	public class Texture2D : Object
	{
		public int width { get; }
		public int height { get; }

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
	}

	public class CanvasGroup : Behaviour
	{
		[field: SerializeField] public float alpha { get; set; } = 1f;
		[field: SerializeField] public bool blocksRaycasts { get; set; } = true;
		[field: SerializeField] public bool interactable { get; set; } = true;
	}

	public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }

	/// <summary>Plays for `duration` seconds of scaled time (also on activation, as play-on-awake), then applies its stop action.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		[SerializeField] ParticleSystemStopAction stopAction;
		double endTime;
		bool playing;

		public bool isPlaying => playing;
		public MainModule main => new MainModule(this);

		public struct MainModule
		{
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			public ParticleSystemStopAction stopAction { get { return system.stopAction; } set { system.stopAction = value; } }
		}

		public void Play()
		{
			playing = true;
			endTime = Time.Now + duration;
			if (!Engine.particles.Contains(this)) Engine.particles.Add(this);
		}

		public void Stop() { playing = false; }

		internal override void OnActivate() { Play(); }
		internal override void OnDeactivate() { playing = false; }

		internal static void Tick()
		{
			foreach (ParticleSystem p in Engine.particles.ToArray())
			{
				if (p.destroyed || !p.playing) { Engine.particles.Remove(p); continue; }
				if (Time.Now + 1e-9 < p.endTime) continue;
				p.playing = false;
				Engine.particles.Remove(p);
				if (p.stopAction == ParticleSystemStopAction.Destroy) Destroy(p.gameObject);
				else if (p.stopAction == ParticleSystemStopAction.Disable) p.gameObject.SetActive(false);
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1f;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
	}

	/// <summary>Playing lasts until Stop, or for a clip that does not loop, for clip.length seconds of unscaled time.</summary>
	public class AudioSource : Behaviour
	{
		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public float volume { get; set; } = 1f;
		[field: SerializeField] public float pitch { get; set; } = 1f;
		[field: SerializeField] public bool loop { get; set; }
		bool playing;
		double startTime, oneShotEnd;

		public bool isPlaying => (playing && clip != null && (loop || Time.unscaledTimeValue < startTime + clip.length)) || Time.unscaledTimeValue < oneShotEnd;

		public void Play() { playing = true; startTime = Time.unscaledTimeValue; }
		public void Stop() { playing = false; oneShotEnd = 0; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { oneShotEnd = Time.unscaledTimeValue + clip.length; }
	}

	public class TextAsset : Object
	{
		public string text { get; }

		public TextAsset(string text) { this.text = text; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
	}
}
