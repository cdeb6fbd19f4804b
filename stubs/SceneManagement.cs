// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): loading a scene makes it the
// active scene, ends the old scene's objects and has the host build the new one's.
using System;

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
		public int buildIndex;
	}

	public static class SceneManager {
		static Scene active;

		public static Scene GetActiveScene () { return active; }

		public static void LoadScene (int sceneBuildIndex) { LoadScene (Engine.scenesInBuild [sceneBuildIndex]); }

		public static void LoadScene (string sceneName) {
			Engine.Clear ();
			active = new Scene { name = sceneName, buildIndex = Array.IndexOf (Engine.scenesInBuild, sceneName) };
			if (Engine.buildScene != null)
				Engine.buildScene (sceneName);
		}
	}
}
