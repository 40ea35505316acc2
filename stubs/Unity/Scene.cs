// Stand-in for the Unity engine: SceneManager (a scene is the view Resources/Scenes/NAME.prefab).

namespace UnityEngine.SceneManagement;

public struct Scene
{
	internal string m_Name;
	public string name => m_Name;
}

public static class SceneManager
{
	internal static string s_Name = "";

	public static Scene GetActiveScene() => new Scene { m_Name = s_Name };

	// At once (Unity waits a frame): the old scene's roots go, Resources/Scenes/NAME.prefab comes in named NAME.
	public static void LoadScene(string sceneName)
	{
		GameObject view = Resources.Load<GameObject>("Scenes/" + sceneName);
		if (view == null)
		{
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded");
			return;
		}
		foreach (GameObject r in Engine.s_Roots.ToArray())
		{
			if (!r.m_Keep)
				Engine.Kill(r);
		}
		s_Name = sceneName;
		Engine.Clone(view, null, sceneName);
	}
}
