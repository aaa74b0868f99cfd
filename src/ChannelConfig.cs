/*
 * Static per-build settings: version, ad and analytics keys, channel name and reward ad slot.
 */
using UnityEngine;

public static class ChannelConfig
{
	public static string version = "1.0.1";
	public static string adAppId = "YOUR_AD_APP_ID";

	public static string umKeyId = "YOUR_ANALYTICS_APP_KEY";
	public static string channelId = "taptap";
	public static string rewardAdId = "YOUR_REWARD_AD_ID";
}
