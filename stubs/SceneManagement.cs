// Stand-in for Unity's UnityEngine.SceneManagement: a scene load ends the frame it is asked in, as in
// Unity, and Engine.buildScene, the host, builds the scene of that index.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static int pending = -1;
        static int active;

        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }

        public static Scene GetActiveScene() { return new Scene { buildIndex = active }; }

        internal static void load(int sceneBuildIndex)
        {
            pending = -1;
            foreach (var go in GameObject.all.Where(g => !Engine.kept(g)).ToList()) Object.Destroy(go);
            active = sceneBuildIndex;
            Engine.buildScene(sceneBuildIndex);
        }
    }
}
