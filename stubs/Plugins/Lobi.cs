// Stand-in for the Kayac Lobi SDK bridges (recording and account). No Lobi service exists here: the bridges
// keep what they are told and answer queries from that state.
using System;

namespace Kayac.Lobi.SDK
{
	public class LobiEventReceiver
	{
		static readonly LobiEventReceiver instance = new LobiEventReceiver();
		public static LobiEventReceiver Instance { get { return instance; } }
		public Action<bool> IsBoundWithLobiAccountAction { get; set; }
	}

	public static class LobiCoreBridge
	{
		public static bool SignedIn { get; set; }
		public static bool IsSignedIn() { return SignedIn; }
		/// <summary>
		/// Marks the account bound at once, with no binding screen, which the Lobi SDK shows for
		/// this call.
		/// </summary>
		public static void BindToLobiAccount() { LobiCoreAPIBridge.Bound = true; }
	}

	public static class LobiCoreAPIBridge
	{
		public static bool Bound { get; set; }
		public static string UserName { get; private set; }
		/// <summary>Answers through LobiEventReceiver.IsBoundWithLobiAccountAction, as the SDK does.</summary>
		public static void IsBoundWithLobiAccount()
		{
			var a = LobiEventReceiver.Instance.IsBoundWithLobiAccountAction;
			if (a != null) a(Bound);
		}
		public static void SignupWithBaseName(string gameObjectName, string callbackMethodName, string baseName) { UserName = baseName; }
		public static void UpdateUserName(string gameObjectName, string callbackMethodName, string userName) { UserName = userName; }
	}

	public static class LobiRecBridge
	{
		public static bool Capturing { get; private set; }
		public static bool MicEnabled { get; private set; }
		public static float MicVolume { get; private set; }
		public static float GameSoundVolume { get; private set; }
		public static int CapturePerFrame { get; private set; }
		public static string LastPostTitle { get; private set; }
		/// <summary>
		/// Always false here, whereas the Lobi SDK answers whether the device supports recording.
		/// </summary>
		public static bool IsSupported() { return false; }
		public static bool IsCapturing() { return Capturing; }
		public static void StartCapturing() { Capturing = true; }
		public static void StopCapturing() { Capturing = false; }
		public static void SetMicEnable(bool on) { MicEnabled = on; }
		public static void SetMicVolume(float v) { MicVolume = v; }
		public static void SetGameSoundVolume(float v) { GameSoundVolume = v; }
		public static void SetCapturePerFrame(int n) { CapturePerFrame = n; }
		/// <summary>
		/// Only keeps the title here, while the SDK opens its screen for posting the recorded
		/// video.
		/// </summary>
		public static void PresentLobiPost(string title, string postDescription, long postScore, string postCategory) { LastPostTitle = title; }
		public static void PresentLobiPlay() { }
		public static void RegisterDismissingPostVideoViewNotification(string gameObjectName, string callbackMethodName) { }
	}
}
