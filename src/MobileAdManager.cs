/*
 * Wraps the Heyzap incentivized video ad: Init starts the SDK, fetches an ad and installs a
 * listener that records when an ad is shown, runs the PlayAd callback when it hides and refetches
 * after failures. AdtimeCheck polls once a second, setting bAvailable from ad readiness and the
 * cooldown since the last view, and calls its callback on each check.
 */
using UnityEngine;
using System.Collections;
using System;

public class MobileAdManager : MonoBehaviour {

	bool isFirstLoaded = false;

	// 로딩 되었는지
	public bool bAvailable;

	static MobileAdManager s_Instance = null;
	public static MobileAdManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(MobileAdManager)) as MobileAdManager;
			}
			if (s_Instance == null)
			{
				GameObject obj = new GameObject("MobileAdManager");
				s_Instance = obj.AddComponent(typeof(MobileAdManager)) as MobileAdManager;
			}
			return s_Instance;
		}
	}
	
	/// <summary>
	/// Set by PlayAd and invoked by the listener on the hide event, so it holds only the most
	/// recent caller.
	/// </summary>
	Action viewedVideo;

	public void Init() {
		Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);

		// 영상 로딩 시작
		Heyzap.HZIncentivizedAd.fetch();

		Heyzap.HZIncentivizedAd.SetDisplayListener((adState, adTag)=>{
			Debug.Log("#### AD STATE : "+adState+" Tag "+adTag);
			if(adState.Equals("show")) {
				Debug.Log("#show");
				// getRemainTime counts the ad interval from this timestamp.
				UserData.Instance.mAdWatchingTime = GameData.RealData.ServerTime;
			} else if(adState.Equals("hide")) {
				Debug.Log("hide");
				if(viewedVideo!=null)
					viewedVideo();
			} else if(adState.Equals("click")){
				//재생 클릭
				Debug.Log("click");
			} else if(adState.Equals("fail")) {
				Debug.Log("failed");
				// Fetching again after a failure keeps an ad loading for the next request.
				Heyzap.HZIncentivizedAd.fetch();
			} else if(adState.Equals("available")) {
				Debug.Log("available");
			} else if(adState.Equals("fetch_failed")) {
				Debug.Log("fetch_failed");
				Heyzap.HZIncentivizedAd.fetch();
			} else if(adState.Equals("audio_starting")) {
				Debug.Log("audio_starting");
			} else if(adState.Equals("audio_finished")) {
				Debug.Log("audio_finished");
			}
		});
	}
	
	public void AdtimeCheck(Action complete) {
		Action timerThread = () => {
			if(complete != null)
				complete();
		};
		
		// Each call starts another endless polling coroutine, and all of them share
		// nextWachingTime.
		StartCoroutine(timer(timerThread));
	}
	
	IEnumerator timer(Action complete)
	{
		while(true)
		{
			if(nextWachingTime < GameData.RealData.ServerTime)
			{
				// ad interval 을 가져옴 - 서버타임을 딴다.
				if(UserData.Instance.mAdInterval > 0)
				{
					// For example, viewed at 1000 with interval 300, at 1200 this gives 100, so
					// bAvailable stays false until 1300.
					double remainTime = getRemainTime();
					
					// ad interval이 남았는지
					if(remainTime <= 0)
					{
						// 시간이 지났다면 ad달아줌
						if(Heyzap.HZIncentivizedAd.IsAvailable())
							bAvailable = true;
						else
							bAvailable = false;
					}
					else
						bAvailable = false;
				}
				else
				{
					// 혹시 인터벌 값이 잘못되어 이전에 설정된 값 이하일 경우 보여줘버림
					if(Heyzap.HZIncentivizedAd.IsAvailable())
						bAvailable = true;
					else
						bAvailable = false;
				}
				if(complete != null)
					complete();
				// The next check waits until server time passes one more unit.
				nextWachingTime = GameData.RealData.ServerTime + 1;
			}
			
			yield return new WaitForSeconds(1);
		}
	}
	
	public bool isAvailable() {
		return Heyzap.HZIncentivizedAd.IsAvailable();
	}
	
	public bool isAdIntervalLeft() {
		return true;
	}
	
	double nextWachingTime = 0;
	public void PlayAd(Action complete) {
		viewedVideo = complete;
		
		// When no ad is ready it only starts a fetch, and the stored callback waits for a later
		// hide event.
		if(Heyzap.HZIncentivizedAd.IsAvailable())
			Heyzap.HZIncentivizedAd.Show();
		else
			Heyzap.HZIncentivizedAd.fetch();
    }
	
	double getRemainTime() {
		return UserData.Instance.mAdWatchingTime + UserData.Instance.mAdInterval - GameData.RealData.ServerTime;
	}
}
