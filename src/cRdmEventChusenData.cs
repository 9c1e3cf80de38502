/*
 * Keeps a serializable list of event lottery entries and makes sure the list exists after
 * construction; Log prints each entry's fields under its index.
 */
using UnityEngine;
using System.Collections.Generic;

/*
cRdmEventChusenData
イベント用の抽選パラメータ
*/

[System.Serializable]
public class cRdmEventChusenData
{
	//----------------------メンバ変数------------------------
	//抽選用リスト
	[SerializeField] private List<cRdmEventChusenDataBase> rdmeventdatalist;

	//--------------------コンストラクタ----------------------
	public cRdmEventChusenData()
	{
		// Init creates the list only when it is null, so calling it again leaves existing entries
		// in place.
		Init();
	}

	//-----------------------プロパティ-----------------------
	public List<cRdmEventChusenDataBase> rdmEventChusenDataList
	{
		get {return rdmeventdatalist;}
		set {rdmeventdatalist = value;}
	}

	//-----------------------メソッド-------------------------
	//初期化
	public void Init()
	{
		//抽選用リストが無いなら作る
		if(rdmEventChusenDataList == null)
		{
			rdmEventChusenDataList = new List<cRdmEventChusenDataBase>();
		}
	}
	//確認用ログ
	public void Log()
	{
		Debug.Log("*************cRdmEventChusenData Log**************");
		// The check is needed because the property setter can assign null after construction.
		if(rdmEventChusenDataList != null)
		{
			for(int i=0; i < rdmEventChusenDataList.Count; i++)
			{
				Debug.Log("i = "+i+" ==================================");
				rdmEventChusenDataList[i].Log();
			}
		}
	}
}
