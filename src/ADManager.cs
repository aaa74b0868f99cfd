/*
 * Wraps the reward-video singleton. Load requests are throttled to one per 15 seconds of real
 * time, and showing passes the reward and skip callbacks straight through.
 */
using UnityEngine;
using FenvaDex.Union;

public class ADManager
{
    /// <summary>
    /// 上次加载广告时间
    /// </summary>
    private float _lastLoadTime;

    public ADManager()
    {
        _lastLoadTime = -1000;
    }

    public void LoadRewardVideo()
    {
        // For example, a load at 100 s makes a call at 110 s return and lets one at 116 s through.
        if (Time.realtimeSinceStartup - _lastLoadTime < 15)
            return;

        _lastLoadTime = Time.realtimeSinceStartup;

        Singeton<RewardVideoAd>.Instance.LoadRewardVideoAd("load_reward_ad_v");
    }

    public void ShowRewardVideo(System.Action onReward, System.Action onSkipped)
    {
        Singeton<RewardVideoAd>.Instance.ShowRewardVideoAd(onReward, onSkipped);
    }
}
