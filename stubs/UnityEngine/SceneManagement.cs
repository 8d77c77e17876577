// Stands in for Unity's SceneManager: a scene is the layout under Scenes/ of that name, loaded at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
