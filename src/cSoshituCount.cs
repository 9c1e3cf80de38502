/*
 * Loads a comma-separated text resource of key/value pairs into a Hashtable and answers level-cap
 * lookups from it. SoshituCountDataLoad strips a UTF-8 byte order mark, splits the text on commas
 * and stores the tokens in pairs. GetSoshituCountMaxLv turns its int argument into a key string
 * and parses the stored value.
 */
using UnityEngine;
using System.Collections;
using System.Text;	//	UTF8に変換

public class cSoshituCount {
	
	private Hashtable		m_SoshituTable;

	private string SOSHITUCOUNT_FILE_NAME = "soshitucountlist";

	public cSoshituCount()
	{
		Init();
	}

	public void Init()
	{
		if( null == m_SoshituTable )
		{
			m_SoshituTable = new Hashtable();
		}
	}

	/// <summary>
	/// 素質開花リストのメモリ上へのロード（サーバーから落として保存しているもの）
	/// </summary>
	public void SoshituCountDataLoad()
	{
		TextAsset asset		= Resources.Load("GlobalData/"+ SOSHITUCOUNT_FILE_NAME) as TextAsset;
		var jsonString		= string.Empty;

		if(asset.bytes.Length > 3) {
			// バイナリからBOMをチェックする
			if(asset.bytes[0] == 0xEF && asset.bytes[1] == 0xBB && asset.bytes[2] == 0xBF) {
				jsonString = Encoding.UTF8.GetString(asset.bytes, 3, asset.bytes.Length-3);
			}
			else {
				jsonString = Encoding.UTF8.GetString(asset.bytes);
			}
		}
		else {
			Debug.LogError("LoadError range:" + asset);
		}

		string[] strbuf = jsonString.Split(",".ToCharArray());
		if( strbuf[0] == null ) { Debug.Log("素質開花リスト :: データ取得失敗！"); return; }
		
		int buflen			= strbuf.Length;
		int keyid			= 0;
		// Tokens pair up as key then value: "1,10,2,20" stores "1" with "10" and "2" with "20". An
		// odd last token is dropped, and spaces or line breaks stay part of the tokens.
		int bufcount		= buflen / 2;

		Init();
		// ハッシュテーブルにセット
		for (int i=0; i<bufcount; i++)
		{
			// Init does not clear the table, so Hashtable.Add throws on any key already present,
			// including one from an earlier load.
			m_SoshituTable.Add(strbuf[keyid],strbuf[keyid+1]);
			keyid += 2;
		}
	}

	/// <summary>
	/// 素質開花数からレベルの上限を取得
	/// </summary>
	public int GetSoshituCountMaxLv(int SoshituStar)
	{
		int res = 0;
		if( m_SoshituTable.ContainsKey(string.Empty + SoshituStar) )
		{
			string Buf = (string)m_SoshituTable[string.Empty + SoshituStar];
			res = int.Parse( Buf );
		}
		else
		{
			// Keys missing from the table give 5. A stored value must parse as an int, or
			// int.Parse throws.
			res = 5;
		}

		return res;
	}

}
