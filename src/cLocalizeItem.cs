using UnityEngine;
using Library.Common;

/// <summary>
/// ローカライズアイテム
/// </summary>
[AddComponentMenu ("Scripts/ManagerItem/LocalizeItem")]
public abstract class cLocalizeItem : cMonoBehaviourEx, ILocazable
{
//********************************
// メソッド
//********************************
	public abstract void Localize();
}
