// Stands in for the Facebook SDK feed share: each post is printed and kept in Posts (tests read them), and the share
// reports it posted.
using System;
using System.Collections.Generic;

public static class FacebookShare
{
    public static readonly List<(string to, string link, string name, string caption, string description, string picture, string media)> Posts =
        new List<(string, string, string, string, string, string, string)>();

    // Posts to the feed and reports it posted.
    public static bool FeedShare(string to, string link, string name, string caption, string description, string picture, string media)
    {
        Posts.Add((to, link, name, caption, description, picture, media));
        Console.Out.WriteLine("[Facebook] FeedShare to=" + to + " link=" + link + " name=" + name + " caption=" + caption + " description=" + description
            + " picture=" + picture + " media=" + media);
        return true;
    }
}
