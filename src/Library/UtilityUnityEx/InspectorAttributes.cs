using UnityEngine;

namespace Library.UtilityUnityEx
{
	/// <summary>
	/// インスペクター上でここからEndDisableまでを編集不可にする
	/// </summary>
	public sealed class BeginDisableAttribute : PropertyAttribute { }

	/// <summary>
	/// BeginDisableからの編集不可をここで終える
	/// </summary>
	public sealed class EndDisableAttribute : PropertyAttribute { }
}
