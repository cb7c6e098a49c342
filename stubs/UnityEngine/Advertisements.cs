// Stand-in for the Unity Ads service (not the real one): no ad network is contacted. IsReady answers
// a flag that is false unless a test or the host sets it; Show hands the set result to the callback.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Whether an ad is ready; false unless a test or the host sets it.</summary>
        public static bool Ready;
        /// <summary>The result handed to the callback when an ad is shown.</summary>
        public static ShowResult Result = ShowResult.Finished;
        public static readonly List<string> Shown = new List<string>();

        public static bool IsReady(string placementId) { return Ready; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Shown.Add(placementId);
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(Result);
        }
    }
}
