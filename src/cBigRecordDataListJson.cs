/*
 * Serializable counterpart of cBigRecordDataList, filled from the live list with the same
 * ten-record cap and the same skipping of null entries.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

[System.Serializable]
public class cBigRecordDataListJson
{
	[SerializeField]
	private List<cBigRecordDataJson> recordlist = new List<cBigRecordDataJson>();
	public List<cBigRecordDataJson> Recordlist { get { return recordlist; } set { recordlist = value; } }

	public cBigRecordDataListJson()
	{
		if ( Recordlist == null ) {
			Recordlist = new List<cBigRecordDataJson>();
		}
	}
	public void SetBigRecordDataList(cBigRecordDataList data)
	{
		if ( Recordlist == null ) {
			Recordlist = new List<cBigRecordDataJson>();
		}
		Recordlist.Clear();
		//ここのリストの最大を10にしています（処理が重くなると困るので）
		cBigRecordDataJson tmpdat = new cBigRecordDataJson();
		int addnum = 0;
		for (int i=0 ; i<data.recordlist.Count ; i++) {
			if (data.recordlist[i] != null) {
				tmpdat.SetBigRecordData(data.recordlist[i]);
				// Adds through the backing field, which is the same list as Recordlist; cloning
				// keeps each entry separate from the reused tmpdat.
				recordlist.Add((cBigRecordDataJson)tmpdat.Clone());
				addnum++;
				// Only non-null source records count toward the cap of ten.
				if ( addnum >= 10 ) {
					break;
				}
			}
		}
	}
}
