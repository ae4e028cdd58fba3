// Stand-in for the Heyzap ad SDK (rewarded video): a fetched ad is shown at once.
using System;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static void Start(string publisherId, int options)
		{
		}
	}

	public static class HZIncentivizedAd
	{
		static bool mAvailable;
		static Action<string, string> mListener;

		public static void fetch()
		{
			mAvailable = true;
		}

		public static bool IsAvailable()
		{
			return mAvailable;
		}

		public static void SetDisplayListener(Action<string, string> listener)
		{
			mListener = listener;
		}

		// Playing the ad is instant: the listener hears "show", then "hide".
		public static void Show()
		{
			if (!mAvailable) return;
			mAvailable = false;
			if (mListener != null)
			{
				mListener("show", "");
				mListener("hide", "");
			}
		}
	}
}
