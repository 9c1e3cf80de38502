using UnityEngine;

/// <summary>
/// 実時間(Time.timeScaleの影響を受けない時計)
/// </summary>
public class cRealTime : Library.DesignPattern.cSingleton<cRealTime>
{
	/// <summary>
	/// 起動からの実時間(秒)
	/// </summary>
	public static float Time { get { return UnityEngine.Time.realtimeSinceStartup; } }

	/// <summary>
	/// 前フレームからの実時間(秒)
	/// </summary>
	public static float DeltaTime { get { return UnityEngine.Time.unscaledDeltaTime; } }
}
