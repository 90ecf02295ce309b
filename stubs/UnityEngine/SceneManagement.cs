// Stand-in for the Unity engine: not Unity's code. Scenes are built by the host's builders (Host.RegisterScene);
// LoadScene loads at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene()
		{
			return new Scene { name = Host.activeScene };
		}

		public static void LoadScene(string sceneName)
		{
			if (!Host.HasScene(sceneName))
				throw new ArgumentException("Scene '" + sceneName + "' has no builder.");
			Host.RequestScene(sceneName);
		}

		internal static void OnLoaded()
		{
			sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
		}

		internal static void ClearHandlers()
		{
			sceneLoaded = null;
		}
	}
}
