// Stand-in for Unity's UnityEngine.SceneManagement: a scene load takes effect at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/** Loads the scene at the end of this frame: all but the kept objects go, the scene is built and wakes */
		public static void LoadScene (string sceneName)
		{
			pendingScene = sceneName;
		}

		public static Scene GetActiveScene ()
		{
			return new Scene { name = activeScene };
		}

		internal static string activeScene;
		internal static string pendingScene;
	}
}
