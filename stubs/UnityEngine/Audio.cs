// Stand-in for the Unity engine: not Unity's code. An audio source plays nothing: it keeps its state and logs
// what a player would hear.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		public float volume = 1f;
		public bool loop;
		private bool paused;

		public void Play()
		{
			isPlaying = true;
			paused = false;
			Host.Log("[audio] play " + clip.name + (loop ? " (loop)" : ""));
		}

		public void PlayOneShot(AudioClip clip)
		{
			Host.Log("[audio] play " + clip.name);
		}

		public void Pause()
		{
			if (isPlaying)
				Host.Log("[audio] pause " + clip.name);
			paused |= isPlaying;
			isPlaying = false;
		}

		public void UnPause()
		{
			if (paused)
				Host.Log("[audio] resume " + clip.name);
			isPlaying |= paused;
			paused = false;
		}

		public void Stop()
		{
			if (isPlaying || paused)
				Host.Log("[audio] stop " + clip.name);
			isPlaying = false;
			paused = false;
		}
	}
}
