// Stands in for the Facebook SDK sign-in: it signs in one local test user whose id and name are
// settings (env GAME_FB_USER_ID, GAME_FB_USER_NAME); tests may set the fields directly.
using System;

public static class FacebookSignIn
{
    public static string UserId = Environment.GetEnvironmentVariable("GAME_FB_USER_ID") ?? "100000000000001";
    public static string UserName = Environment.GetEnvironmentVariable("GAME_FB_USER_NAME") ?? "Test User";

    public static bool IsLoggedIn { get; private set; }

    // Signs the test user in; fails (as a cancelled sign-in) when no user id is set.
    public static bool LogIn()
    {
        IsLoggedIn = !string.IsNullOrEmpty(UserId);
        return IsLoggedIn;
    }

    public static void LogOut()
    {
        IsLoggedIn = false;
    }
}
