/*
 * Names the game's scenes and switches between them through SceneManager.LoadScene, which replaces
 * the open scenes. Each loader here is a thin wrapper over that one call.
 */
using UnityEngine.SceneManagement;

public class FENRARIXScene
{
    public static readonly string LOGIN_SCENE = "LoginScene";
    public static readonly string LOBBY_SCENE = "LobbyScene";
    public static readonly string GAMEPLAY_SCENE = "GamePlayScene";
    public static readonly string VJ_GAMEPLAY_SCENE = "VJGameplayScene";
    public static readonly string VIEWER_VJ_SCENE = "ViewerVJScene";
    public static readonly string TUTORIAL_IN_LOBBY_SCENE = "TutorialLobbyScene";

    public FENRARIXScene()
    {

    }

    /// <summary>
    /// Returns the active scene's name, which may not be the only scene loaded if scenes were added
    /// additively.
    /// </summary>
    static public string GetCurrentSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    public static void LoadLogin()
    {
        SceneManager.LoadScene(LOGIN_SCENE);
    }
    public static void LoadLobby()
    {
        SceneManager.LoadScene(LOBBY_SCENE);
    }

    /// <summary>
    /// Makes the same synchronous load call as LoadLobby.
    /// </summary>
    public static void LoadLobbySync()
    {
        SceneManager.LoadScene(LOBBY_SCENE);
    }

    public static void LoadGameplay()
    {
        SceneManager.LoadScene(GAMEPLAY_SCENE);
    }

    public static void LoadVJGameplay()
    {
        SceneManager.LoadScene(VJ_GAMEPLAY_SCENE);
    }

    public static void LoadVeiwerVJ()
    {
        SceneManager.LoadScene(VIEWER_VJ_SCENE);
    }

    public static void LoadTutorialLobby()
    {
        SceneManager.LoadScene(TUTORIAL_IN_LOBBY_SCENE);
    }

    /// <summary>
    /// The name must match a scene in the build settings, as the constants above must.
    /// </summary>
    public static void LoadScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }
}
