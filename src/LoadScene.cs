using UnityEngine;
using UnityEngine.SceneManagement;

public static class LoadScene
{
    public static void Named(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Loads the stage select scene into the game
    /// </summary>
    public static AsyncOperation StageSelect()
    {
        // Scene indexes 1 and 2 must match the build settings order.
        AsyncOperation loadingOperation = SceneManager.LoadSceneAsync(1);
        return loadingOperation;
    }

    /// <summary>
    /// Loads the level scene into the game
    /// </summary>
    public static AsyncOperation Level()
    {
        AsyncOperation loadingOperation = SceneManager.LoadSceneAsync(2);
        return loadingOperation;
    }
}
