using UnityEngine;

/// <summary>
/// Google Analytics 送信窓口. 解析サービスは再現しないので、送る内容をログに残す.
/// </summary>
public static class cGoogleAnalytics
{
	/// <summary> カテゴリ </summary>
	public enum eCategoryType
	{
		BigLeague,
	}

	/// <summary> アクション </summary>
	public enum eActionType
	{
		Main,
		Order,
		Ranking,
		Information,
	}

	/// <summary>
	/// 初期化(タイトルで一度呼ばれる)
	/// </summary>
	public static void InitInstance()
	{
		Debug.Log("[GA] InitInstance");
	}

	/// <summary>
	/// イベント送信
	/// </summary>
	public static void SetEvent(string category, string action, string label = "", int value = 0)
	{
		Debug.Log("[GA] Event category:" + category + " action:" + action + " label:" + label + " value:" + value);
	}

	/// <summary>
	/// イベント送信(列挙体版). 列挙子名をそのまま送る.
	/// </summary>
	public static void SetEvent(eCategoryType category, eActionType action, string label = "", int value = 0)
	{
		SetEvent(category.ToString(), action.ToString(), label, value);
	}

	/// <summary>
	/// 購入の記録
	/// </summary>
	public static void SetTransaction(string transaction_id, string affiliation, int revenue, int tax, int shipping, string currency_code)
	{
		Debug.Log("[GA] Transaction id:" + transaction_id + " affiliation:" + affiliation + " revenue:" + revenue + " tax:" + tax + " shipping:" + shipping + " currency:" + currency_code);
	}
}
