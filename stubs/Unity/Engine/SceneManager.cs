// Stand-in for Unity's UnityEngine.SceneManagement: scenes are built from the host's registrations (EngineLoop.RegisterScene).
// LoadScene happens at the start of the next frame; LoadSceneAsync too, and its AsyncOperation is done once the scene is built.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            EngineLoop.QueueLoad(sceneName, mode == LoadSceneMode.Additive);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return EngineLoop.QueueLoad(sceneName, mode == LoadSceneMode.Additive);
        }
    }
}
