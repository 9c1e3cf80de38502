using UnityEngine;

/// ====================================================================
/// <summary>
/// 一時保管しておきたいモデルの情報を保管するクラス
/// </summary>
public class cModelData : MonoBehaviour {
	/// === Public ===
	/// <summary>
	/// 親用
	/// </summary>
	public Transform Parent { get; private set; }
	/// <summary>
	/// インデックス用
	/// </summary>
	public int Batter { get; private set; }

	/// ====================================================================
	/// <summary>
	/// モデルスロットにある順番号
	/// </summary>
	/// <param name="_parent"></param>
	/// <param name="_batter"></param>
	public void SetModelData( Transform _parent, int _batter ) {
		Parent	= _parent;
		Batter	= _batter;
	}
}
