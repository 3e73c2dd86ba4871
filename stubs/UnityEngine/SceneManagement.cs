// Stand-in for the Unity engine: UnityEngine.SceneManagement over the example's build list.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        readonly Scenes.SceneRecord record;

        internal Scene(Scenes.SceneRecord record) => this.record = record;

        public string name => record?.name;
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Scenes.buildList.Count;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Scenes.builders.ContainsKey(sceneName))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Scenes.pending.Add((sceneName, mode));
        }

        public static int sceneCount => Scenes.loaded.Count;

        public static Scene GetSceneAt(int index) => new Scene(Scenes.loaded[index]);
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex) =>
            buildIndex >= 0 && buildIndex < Scenes.buildList.Count ? "Assets/Scenes/" + Scenes.buildList[buildIndex] + ".unity" : string.Empty;
    }
}
