// Stand-in for the Unity engine: sound, animation, effects, light and UI parts. There is no renderer:
// a sound that plays writes a line, and the rest only holds what the scripts set.
using System;

namespace UnityEngine {
	public class AudioClip : Object {
		public AudioClip(string name) {
			this.name = name;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play() {
			Console.WriteLine("sound " + (clip ? clip.name : "none"));
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class Animator : Component {
		public void SetTrigger(string name) {
		}
	}

	public class ParticleSystem : Component {
		public void Play() {
		}
	}

	public class LineRenderer : Behaviour {
		public void SetPosition(int index, Vector3 position) {
		}
	}

	public class Light : Behaviour {
		public float intensity = 1;
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}

	public class Slider : Component {
		public float value;
	}

	public class Image : Component {
		public Color color;
	}
}
