// Stand-in for the ad and analytics plug-ins: i-mobile (IMobileSdkAdsUnityPlugin), AppsFlyer and nend
// (NendUnityPlugin). No ad or analytics service runs; each keeps what it is told.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
	public enum AdType { IMOBILE_AD_TYPE_INLINE }
	public enum AdAlignPosition { IMOBILE_AD_ALIGN_POSITION_CENTER }
	public enum AdValignPosition { IMOBILE_AD_VALIGN_POSITION_BOTTOM }

	static int lastViewId;
	public static readonly HashSet<string> Started = new HashSet<string>();
	public static readonly Dictionary<int, bool> Visible = new Dictionary<int, bool>();

	/// <summary>
	/// Registers nothing here, while the i-mobile plug-in registers the partner, media and spot IDs
	/// with its SDK.
	/// </summary>
	public static void registerInline(string partnerId, string mediaId, string spotId) { }
	public static void start(string spotId) { Started.Add(spotId); }
	public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign, bool isIconAd)
	{
		Visible[++lastViewId] = true;
		return lastViewId;
	}
	public static void setVisibility(int adViewId, bool visible) { Visible[adViewId] = visible; }
}

public static class AppsFlyer
{
	public static string DevKey { get; private set; }
	public static string AppID { get; private set; }
	public static string CurrencyCode { get; private set; }
	public static bool IsDebug { get; private set; }
	/// <summary>Events tracked so far: name and values.</summary>
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> TrackedEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void init(string devKey) { DevKey = devKey; }
	public static void setIsDebug(bool on) { IsDebug = on; }
	public static void setAppID(string id) { AppID = id; }
	public static void setCurrencyCode(string code) { CurrencyCode = code; }
	/// <summary>
	/// Nothing is fetched here, so the named callback methods never get a message, whereas
	/// AppsFlyer reports conversion data back to them.
	/// </summary>
	public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod) { }
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		TrackedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
	}
}

namespace NendUnityPlugin.Common
{
	public class NendID
	{
		public string apiKey;
		public int spotID;
	}

	public class Account
	{
		public NendID android = new NendID();
	}
}

namespace NendUnityPlugin.AD
{
	public class NendAdBanner : MonoBehaviour
	{
		public NendUnityPlugin.Common.Account account = new NendUnityPlugin.Common.Account();
		/// <summary>
		/// Never raised here, since no banner is shown or tapped.
		/// </summary>
		public event EventHandler AdClicked;
		public bool Shown { get; private set; }
		public bool Paused { get; private set; }
		public void Show() { Shown = true; }
		public void Hide() { Shown = false; }
		public void Pause() { Paused = true; }
		public void Resume() { Paused = false; }
	}
}
