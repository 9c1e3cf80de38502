/*
 * Serializable list form of the training settings for JSON storage; SetData copies every entry of
 * a cTrainingSettingList.
 */
using System;
using UnityEngine;
using System.Collections.Generic;			// Listをジェネリックで使用

[Serializable]
public class cTrainingSettingListJson {

	[SerializeField]		List<cTrainingSetting>	settinglist;

	public cTrainingSettingListJson() {
		this.settinglist = new List<cTrainingSetting>();
	}

	public List<cTrainingSetting> SettingList {
		get { return this.settinglist; }
		set { this.settinglist = value; }
	}

	// 朝練の設定リスト
	public void SetData(cTrainingSettingList set_data) {
		if (set_data != null) {
			for (int i = 0; i < set_data.settinglist.Count; i++) {
				AddData(set_data.settinglist[i].CreateData());
			}
		}
	}

	// 設定情報追加
	public void AddData(cTrainingSetting add_data) {
		// Appends without checking for a repeated CharId, unlike cTrainingSettingList.AddData.
		settinglist.Add(add_data);
	}

	// 全消し
	public void ClearData() {
		settinglist.Clear();
	}
}
