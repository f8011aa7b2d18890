// Stand-in for Unity's engine (UnityEngine): AudioClip and AudioSource (Unity 4 shapes). Nothing is heard;
// the source keeps its settings and isPlaying follows Play/Pause/Stop (a source without a clip does not play).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		bool m_Playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get { return m_Playing && clip != null; } }

		public void Play() { m_Playing = clip != null && enabled; }

		public void Pause() { m_Playing = false; }
		public void Stop() { m_Playing = false; }
	}
}
