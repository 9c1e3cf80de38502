/*
 * Keeps at most ten live match records, built from the serialized list or appended one at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

[System.Serializable]
public class cBigRecordDataList
{
	public List<cBigRecordData> recordlist = new List<cBigRecordData>();

	public cBigRecordDataList()
	{
		if ( recordlist == null ) {
			recordlist = new List<cBigRecordData>();
		}
	}
	public void SetBigRecordDataListJson(cBigRecordDataListJson data)
	{
		if ( recordlist == null ) {
			recordlist = new List<cBigRecordData>();
		}
		recordlist.Clear();
		//ここのリストの最大を10にしています（処理が重くなると困るので）
		cBigRecordData tmpdat = new cBigRecordData();
		int addnum = 0;
		for (int i=0 ; i<data.Recordlist.Count ; i++) {
			if (data.Recordlist[i] != null) {
				tmpdat.SetBigRecordDataJson(data.Recordlist[i]);
				// The clone is required because tmpdat is reused on each pass; adding tmpdat
				// itself would fill the list with one object holding the last record.
				recordlist.Add((cBigRecordData)tmpdat.Clone());
				addnum++;
				if ( addnum >= 10 ) {
					break;
				}
			}
		}
	}
	public void AddBigRecordData(cBigRecordData data)
	{
		if ( recordlist.Count >= 10 ) {
			// At ten entries the first, oldest one is removed before appending, so the count stays
			// at ten.
			recordlist.RemoveAt(0);
		}
		recordlist.Add(data);
	}
}
