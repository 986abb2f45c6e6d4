// Stand-in for Unity Ads (UnityEngine.Advertisements): a rewarded video is always ready and watched to the end unless a test says otherwise.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>Whether an ad is ready to show; a test sets it false to have no ad available.</summary>
        public static bool ready = true;

        public static bool IsReady(string placementId)
        {
            return ready;
        }

        /// <summary>Shows the ad at once: reports Finished when ready, Failed otherwise.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = ready ? ShowResult.Finished : ShowResult.Failed;
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
