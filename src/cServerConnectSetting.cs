/*
 * Asset that maps each connection type to an API path and a permission flag. Entries are matched
 * by the enum member's name as text, in a dictionary built on the first lookup. GetAPI and
 * IsPermissionConnect both go through Find, so an unlisted type gets an empty path and no
 * permission.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サーバー通信設定(Resources/Settings/ServerConnectSetting).
/// 通信種別ごとのAPIパスと、実際に通信してよいかを持つ.
/// GlobalDomainのAPIはドメイン一覧を取りに行く先の完全なURLで、接続先はこの設定で決まる.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObject/ServerConnectSetting", fileName = "ServerConnectSetting")]
public class cServerConnectSetting : ScriptableObject
{
	/// <summary>
	/// One inspector row; Type must spell an eConnectType member exactly, because Find compares it
	/// with type.ToString().
	/// </summary>
	[System.Serializable]
	private sealed class cApiInfo
	{
		[SerializeField]
		private string m_Type;					// cServerConnectManager.eConnectTypeの列挙子名

		[SerializeField]
		private string m_API;					// APIパス

		[SerializeField]
		private bool m_IsPermissionConnect;		// 通信許可

		public string Type { get { return m_Type; } }
		public string API { get { return m_API; } }
		public bool IsPermissionConnect { get { return m_IsPermissionConnect; } }
	}

	[SerializeField]
	private List<cApiInfo> m_APIList;

	private Dictionary<string, cApiInfo> m_Table;

	/// <summary>
	/// APIパスを取得. 設定の無い種別は空文字.
	/// </summary>
	public string GetAPI(cServerConnectManager.eConnectType type)
	{
		cApiInfo info = Find(type);
		return (info == null || info.API == null) ? string.Empty : info.API;
	}

	/// <summary>
	/// 通信してよいか. 設定の無い種別は通信しない.
	/// </summary>
	public bool IsPermissionConnect(cServerConnectManager.eConnectType type)
	{
		cApiInfo info = Find(type);
		return info != null && info.IsPermissionConnect;
	}

	private cApiInfo Find(cServerConnectManager.eConnectType type)
	{
		// The table is built once and cached, so edits to m_APIList after the first lookup are not
		// picked up by later lookups.
		if (m_Table == null)
		{
			m_Table = new Dictionary<string, cApiInfo>();
			if (m_APIList != null)
			{
				foreach (cApiInfo info in m_APIList)
				{
					// 同じ種別が二度書かれていれば後の行が勝つ
					if (info != null && !string.IsNullOrEmpty(info.Type)) { m_Table[info.Type] = info; }
				}
			}
		}

		cApiInfo ret;
		return m_Table.TryGetValue(type.ToString(), out ret) ? ret : null;
	}
}
