// Stand-in for the Unity engine: one loaded scene, whose roots are the host's scene objects.
using UnityEngine.Hosting;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public bool isLoaded
        {
            get { return true; }
        }

        public GameObject[] GetRootGameObjects()
        {
            return EngineHost.SceneRoots().ToArray();
        }
    }

    public static class SceneManager
    {
        public static int sceneCount
        {
            get { return 1; }
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene();
        }
    }
}
