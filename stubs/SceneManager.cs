// Stand-in for Unity's SceneManager: scenes are what Host.Scenes builds.
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    public static Scene GetActiveScene() => new Scene { name = Host.loaded };

    // Progress stops at 0.9 while allowSceneActivation is false; the load happens at the end of a
    // frame once it is true.
    public static AsyncOperation LoadSceneAsync(string sceneName)
    {
        AsyncOperation op = new AsyncOperation();
        Host.LoadAtEndOfFrame(sceneName, op);
        return op;
    }
}
