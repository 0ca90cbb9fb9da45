// Stand-in for the Unity engine's scene manager (engine not available here): a load switches, at
// the end of the frame, to the scene the host registered under that build index.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = EngineLoop.activeScene };
    }
}
