using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Facebook calls of the game beyond sign-in (which FENRARIXConnectionManager does).
/// </summary>
public static class FENRARIXFacebookController
{
    /// <summary>
    /// Hands back a blank picture of the asked size for the user, a frame later; the stand-in has
    /// no profile pictures.
    /// </summary>
    public static IEnumerator LoadFBPictureFormUrl(string fbUid, int width, int height, Action<string, Texture2D> callback)
    {
        yield return null;
        callback(fbUid, new Texture2D(width, height));
    }

    /// <summary>
    /// Logs the share and reports it done.
    /// </summary>
    public static void FeedShare(string toId, string linkUrl, string linkName, string linkCaption, string linkDescription, string pictureUrl, string mediaSourceUrl, UnityAction<bool> callback)
    {
        FENRARIXUnityDebug.Log("FACEBOOK SHARE : " + linkName + " " + linkUrl);
        if (callback != null)
        {
            callback(true);
        }
    }
}
