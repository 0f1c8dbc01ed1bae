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
    /// Shares the post to the feed and passes on whether it was posted.
    /// </summary>
    public static void FeedShare(string toId, string linkUrl, string linkName, string linkCaption, string linkDescription, string pictureUrl, string mediaSourceUrl, UnityAction<bool> callback)
    {
        bool posted = FacebookShare.FeedShare(toId, linkUrl, linkName, linkCaption, linkDescription, pictureUrl, mediaSourceUrl);
        if (callback != null)
        {
            callback(posted);
        }
    }
}
