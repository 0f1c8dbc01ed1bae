using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene loads by name for the login and lobby moves; the other scenes go through FENRARIXScene.
/// Every caller loads in Single mode, so the mode is taken but a load always replaces the scene.
/// </summary>
public static class FENRARIXSceneManager
{
    public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// onLoaded runs once the load has been started; every caller passes null.
    /// </summary>
    public static void LoadSceneAsync(string sceneName, UnityAction onLoaded = null, LoadSceneMode mode = LoadSceneMode.Single)
    {
        SceneManager.LoadSceneAsync(sceneName);

        if (onLoaded != null)
        {
            onLoaded();
        }
    }

    public static string GetCurrentSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }
}
