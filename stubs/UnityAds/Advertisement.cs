// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialised; a shown ad finishes at once.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        /// <summary>
        /// Unlike Unity Ads, nothing is shown: the callback gets Finished at once, never Skipped or
        /// Failed.
        /// </summary>
        public static void Show(ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(ShowResult.Finished);
            }
        }
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public enum ShowResult { Failed, Skipped, Finished }
}
