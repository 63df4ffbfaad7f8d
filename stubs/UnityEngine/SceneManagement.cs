// Stand-in for UnityEngine.SceneManagement: loads the host's scenes at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
	}
}
