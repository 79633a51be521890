// Stand-in for the Unity Ads service (UnityEngine.Advertisements). This machine has no network, so
// by default no ad is ready; setting Advertisement.result (the example's `ad` command, or a test)
// makes one ready and names the result that Show hands to resultCallback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static ShowResult? result;

		public static bool IsReady() => result != null;
		public static bool IsReady(string placementId) => result != null;
		public static void Show() => Show(null, new ShowOptions());
		public static void Show(string placementId, ShowOptions options) => options.resultCallback?.Invoke(result.Value);
	}
}
