// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service that always has an ad ready;
// a shown ad plays through at once and reports Finished to its callback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// Not part of Unity Ads: how many ads were shown and the placement of the last one, for the host.
		public static int shownCount { get; private set; }
		public static string lastPlacementId { get; private set; }

		public static bool IsReady()
		{
			return IsReady(null);
		}

		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			shownCount++;
			lastPlacementId = placementId;
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
