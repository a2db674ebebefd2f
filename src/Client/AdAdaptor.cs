/*
 * Runs a rewarded-ad flow as a static state machine shared by three entry points. ShowAd starts a
 * request, AdCallback (registered with Ad.OnCallback in the static constructor) moves the state
 * when the ad component reports events, and ProcessAd, called repeatedly, acts on the current
 * state by loading, showing, timing out or settling the outcome. A request is granted through
 * CharactorManager.RequestAd either on a rewarded close or once failedTimes reaches 2, and each
 * grant resets the counter.
 */
using DorraTec.Client.Managers;
using DorraTec.Data;

namespace DorraTec.Client
{
	public class AdAdaptor
	{
		static AdAdaptor()
		{
			Ad.OnCallback += AdCallback;
		}

		/// <summary>
		/// Callbacks only change this value; the loading UI, the ad calls and the grant happen on
		/// the next ProcessAd pass.
		/// </summary>
		private static AdStatusType AdStatusType = AdStatusType.None;
		private static long timestamp;

		public static void AdCallback(string eventName)
		{
			switch (eventName)
			{
				case "onAdLoaded":
				{
					// A late onAdLoaded after a timeout has already reset the state to None is
					// ignored, so a stale ad is not shown.
					if (AdStatusType == AdStatusType.Loading)
					{
						AdStatusType = AdStatusType.Ready;
					}
					break;
				}
				case "onAdFailedToLoad":
					AdStatusType = AdStatusType.Error;
					break;
				case "onRewarded":
					rewarded = true;
					break;
				case "onClosed":
					AdStatusType = AdStatusType.Closed;
					break;
				case "onStarted":
					AdStatusType = AdStatusType.Displaying;
					break;
			}
		}

		/// <summary>
		/// Cleared by every ShowAd and set by onRewarded, so only a reward from the current request
		/// counts when the ad reaches Closed.
		/// </summary>
		private static bool rewarded;
		
		public static void ShowAd()
		{
			AnalysisAdaptor.AddEvent(AnalysisType.WatchAd);
			AdStatusType = AdStatusType.StartLoading;
			rewarded = false;
		}

		private static int failedTimes = 0;

		public static void ProcessAd()
		{
			switch (AdStatusType)
			{
				case AdStatusType.StartLoading:
					UIManager.ShowLoadingUI();
					AdStatusType = AdStatusType.Loading;
					timestamp = Utility.GetTimestamp();
					Ad.LoadAd();
					break;
				case AdStatusType.Ready:
					UIManager.HideLoadingUI();
					AdStatusType = AdStatusType.Displaying;
					Ad.ShowAd();
					break;
				case AdStatusType.Loading:
					// The ad gives up once more than 10 * 1000 timestamp units have passed since
					// LoadAd; a timeout counts as a failure, the same as Error.
					if(Utility.GetTimestamp() - timestamp > 10 * 1000)
					{
						failedTimes++;
						UIManager.HideLoadingUI();
						AdStatusType = AdStatusType.None;

						if (failedTimes >= 2)
						{
							failedTimes = 0;
							CharactorManager.RequestAd();
						}
						else
						{
							MessageManager.AddMessage("淬炼道心失败，请道友稍后尝试(1/2)");
						}						
					}
					break;
				case AdStatusType.Error:
					failedTimes++;
					UIManager.HideLoadingUI();
					AdStatusType = AdStatusType.None;

					if (failedTimes >= 2)
					{
						failedTimes = 0;
						CharactorManager.RequestAd();
					}
					else
					{
						MessageManager.AddMessage("淬炼道心失败，请道友稍后尝试(1/2)");
					}
					break;
				case AdStatusType.Closed:
					AdStatusType = AdStatusType.None;
					UIManager.HideLoadingUI();
					// An unrewarded close counts as a failure only after this check. For example,
					// a first unrewarded close leaves failedTimes at 1, a following Error or
					// timeout raises it to 2 and grants, and a second unrewarded close raises it
					// to 2 so that the next close grants.
					if(rewarded || failedTimes >= 2)
					{
						failedTimes = 0;
						CharactorManager.RequestAd();
					}
					else
					{
                        failedTimes++;
						MessageManager.AddMessage("淬炼道心失败，请道友重新尝试(1/2)");
					}
					break;
			}
		}
	}
}
