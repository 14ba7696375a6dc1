using System;
using UnityEngine;
using Heyzap;

public class GBNHZshowReward : MonoBehaviour
{
	void Awake()
	{
		loadtime=3.5f;
		updatetime=10000f;//(爲了顯示之後不讓倒數減繼續減);
		ShowReward();
	}
	public GameObject btn;
	public int rewardType;
	bool isPause;
	bool watched;
	bool showOnEnable=true;
	void Start()
	{
		Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) 
		{
		    if (adState.Equals("show")) 
		    {
		        // HZIncentivizedAd.Show() was called, and the ad has been displayed on the screen.
				
				PauseOn();
		    }
		    if (adState.Equals("hide"))
		     {
		        // The ad was closed either by the user or programmatically; the reward is paid only
		        // if it was watched to the end.
				PauseOff();
				if(watched && rewardType==0)
				{
					TrainSelect.Instance.scoreadd+=500;
					// Persist the new total so the coin reward survives a restart.
					PlayerPrefs.SetInt("Score" , TrainSelect.Instance.scoreadd);
					TrainSelect.Instance.Score.text = TrainSelect.Instance.scoreadd.ToString();
					LANRIDORFlurry.Instance.pSetEventStr("Get Money");
				}
				else if(watched && rewardType==1)
				{
					Control.Instance.FixDurability(true);
				}
				else if(watched && rewardType==2)
				{
					Control.AddScore(500);
					LANRIDORFlurry.Instance.pSetEventStr("Get Money in Game");
				}
		        
		    }
		    if (adState.Equals("incentivized_result_complete"))
		    {
		        // The user watched the ad to the end.
				watched = true;
		    }
		    if (adState.Equals("click"))
		     {
		        // A user clicked on the ad, which opened the landing page
		    
		    }
		    if (adState.Equals("failed")) 
		    {
		        // An ad was not shown, for the reason provided in the "message" argument
	
		    }
		    if (adState.Equals("available")) 
		    {
		        // The ad was successfully fetched, and is now available to be shown.
			}
		    if (adState.Equals("fetch_failed")) 
		    {
		        // The ad failed to be fetched due to all of our ad markets reporting no ad available,
		        // or another temporary error.
		    }
		    if (adState.Equals("audio_starting")) 
		    {
		        // The ad is about to play audio. Here is where you should mute any background audio your game is playing.
				
		    }
		    if (adState.Equals("audio_finished")) 
		    {
		        // The ad is finished playing audio, and your game may resume playing audio.

		    }
		};
		HZIncentivizedAd.SetDisplayListener(listener);
	}
	float loadtime=3.5f;
	float updatetime=10000f;//(爲了顯示之後不讓倒數減繼續減)
	float t;

	private void PauseOn()
	{
		// If the game was already paused when the ad opened, remember it so closing the ad does
		// not resume play.
		if (Time.timeScale == 0)
		{
			isPause = true;
		}
		Time.timeScale = 0;
		
		AudioListener.volume = 0;
	}
	private void PauseOff()
	{
		
		// Resume normal speed unless PauseOn found the game already paused, in which case it stays
		// at zero.
		Time.timeScale = 1;
		if (isPause)
		{
			Time.timeScale= 0;
			isPause = false;
		}

		AudioListener.volume = 1;
	
	}


	public void ShowReward()
	{
		// Restart the countdown: the ad is checked only after 1.5 s (t below 2) and abandoned at
		// 3.5 s.
		t=loadtime;
			
		Heyzap.HZIncentivizedAd.Fetch();
	}

	void Update()
	{
		// Unscaled time keeps the countdown running while Time.timeScale is 0.
		t-=Time.unscaledDeltaTime;
		
		 if (t<2)
		{
			if(t<0)
			{
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);

			}
			if (Heyzap.HZIncentivizedAd.IsAvailable())
			{
				t=updatetime;
				Heyzap.HZIncentivizedAd.Show();
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
		}
		
		

	}
}
