// Stand-in for Unity's UnityEngine.SceneManagement: scenes are built from the host's registrations (EngineLoop.RegisterScene).
// LoadScene happens at the start of the next frame; LoadSceneAsync too, and its AsyncOperation is done once the scene is built.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        private readonly string sceneName;

        internal Scene(string name)
        {
            sceneName = name;
        }

        public string name => sceneName ?? "";
        public string path => string.IsNullOrEmpty(sceneName) ? "" : "Assets/Scenes/" + sceneName + ".unity";
        public int buildIndex => sceneName == null ? -1 : EngineLoop.SceneIndex(sceneName);
        public bool isLoaded => sceneName != null && EngineLoop.IsSceneLoaded(sceneName);

        public bool IsValid()
        {
            return !string.IsNullOrEmpty(sceneName);
        }

        public static bool operator ==(Scene a, Scene b) => a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => a.name != b.name;
        public override bool Equals(object other) => other is Scene s && s == this;
        public override int GetHashCode() => name.GetHashCode();
    }

    public static class SceneManager
    {
        public static int sceneCount => EngineLoop.LoadedSceneCount;

        public static Scene GetActiveScene()
        {
            return new Scene(EngineLoop.ActiveSceneName);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            EngineLoop.QueueLoad(sceneName, mode == LoadSceneMode.Additive);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return EngineLoop.QueueLoad(sceneName, mode == LoadSceneMode.Additive);
        }
    }
}
