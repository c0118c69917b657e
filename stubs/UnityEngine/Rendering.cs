// Stand-in for UnityEngine (rendering, audio, assets): SpriteRenderer, CanvasGroup, ParticleSystem, audio, Sprite, TextAsset...; nothing drawn or heard, state kept.
using System;

namespace UnityEngine
{
	public class SpriteRenderer : Component
	{
		[field: SerializeField] public Sprite sprite { get; set; }
		[field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
		[field: SerializeField] public Color color { get; set; } = Color.white;
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }

		/// <summary>
		/// Only the rect is kept, and texture and pivot are ignored, unlike Unity, where the sprite
		/// draws that texture around that pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
	}

	public class Texture2D : Object
	{
		/// <summary>
		/// Width and height are not kept in this stub, unlike Unity's Texture2D, which reports
		/// them.
		/// </summary>
		public Texture2D(int width, int height) { }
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

	public enum ParticleSystemStopAction { None, Destroy = 2 }

	/// <summary>Plays for `duration` seconds of scaled time (also on activation, as play-on-awake), then applies its stop action.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		[SerializeField] ParticleSystemStopAction stopAction;
		[SerializeField] Color startColor = Color.white;
		double endTime;

		public MainModule main => new MainModule(this);

		public struct MainModule
		{
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			public ParticleSystemStopAction stopAction { get { return system.stopAction; } set { system.stopAction = value; } }
			public Color startColor { get { return system.startColor; } set { system.startColor = value; } }
		}

		public void Play()
		{
			endTime = Time.Now + duration;
			if (!Engine.particles.Contains(this)) Engine.particles.Add(this);
		}

		internal override void OnActivate() { Play(); }
		internal override void OnDeactivate() { Engine.particles.Remove(this); }

		/// <summary>Destroyed systems are already gone: Engine.Compact drops them after every destroy.</summary>
		internal static void Tick()
		{
			foreach (ParticleSystem p in Engine.particles.ToArray())
				if (Time.Now + 1e-9 >= p.endTime)
				{
					Engine.particles.Remove(p);
					if (p.stopAction == ParticleSystemStopAction.Destroy) Destroy(p.gameObject);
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

		/// <summary>
		/// Pitch is ignored, so a clip plays for clip.length seconds at any pitch, unlike Unity,
		/// where pitch changes playback speed.
		/// </summary>
		public bool isPlaying => (playing && clip != null && (loop || Time.unscaledTimeValue < startTime + clip.length)) || Time.unscaledTimeValue < oneShotEnd;

		public void Play() { playing = true; startTime = Time.unscaledTimeValue; }
		public void PlayOneShot(AudioClip clip) { oneShotEnd = Time.unscaledTimeValue + clip.length; }
	}

	public class TextAsset : Object { }

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
	}
}
