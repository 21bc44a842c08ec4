// Stand-in for UnityEngine.Advertisements.Advertisement, a service not rebuilt here: every placement is ready and Show reports TestResult at once.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>
        /// Stand-in only: the result Show reports (tests may set another).
        /// </summary>
        public static ShowResult TestResult = ShowResult.Finished;

        public static bool IsReady()
        {
            return true;
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement shown: " + placementId + " (" + TestResult + ")");
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(TestResult);
        }
    }
}
