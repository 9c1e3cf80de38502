/*
 * Keeps at most one training setting per character id for entries added through AddData, updating
 * the stored type when an id repeats. SetData converts the JSON form by copying each entry.
 * GetTrainingType returns 6 for a character without an entry, which is also the upper limit
 * SetTrainingType allows.
 */
using System;
using System.Collections.Generic;			// Listをジェネリックで使用

[Serializable]
public class cTrainingSettingList {

	public List<cTrainingSetting>	settinglist;

	// コンストラクタ

	public cTrainingSettingList() {
		this.settinglist = new List<cTrainingSetting>();
	}

	// 個数取得。Nullだったら0
	public int GetMax() {
		return this.settinglist == null ? 0 : this.settinglist.Count;
	}

	// 朝練の設定リスト
	public void SetData(cTrainingSettingListJson set_data) {
		if (set_data != null) {
			for (int i = 0; i < set_data.SettingList.Count; i++) {
				// Copies entries rather than sharing them, so later edits here leave the JSON
				// object's list untouched.
				AddData(set_data.SettingList[i].CreateData());
			}
		}
	}

	// 設定情報追加
	public void AddData(cTrainingSetting add_data) {
		if (this.settinglist != null) {
			// Matches by CharId: a new id is appended as given, while an existing one only takes
			// the new type, clamped by SetTrainingType.
			cTrainingSetting temp = settinglist.Find(x => x.CharId == add_data.CharId);
			if (temp == null) {
				settinglist.Add(add_data);
			} else {
				temp.SetTrainingType(add_data.TrainingType);
			}
		}
	}

	// 設定情報追加２
	public void AddData(int char_id, int training_type) {
		if (this.settinglist != null) {
			cTrainingSetting temp = settinglist.Find(x => x.CharId == char_id);
			if (temp == null) {
				settinglist.Add(new cTrainingSetting(char_id, training_type));
			} else {
				temp.SetTrainingType(training_type);
			}
		}
	}

	// 全消し
	public void ClearData() {
		if (this.settinglist != null) {
			this.settinglist.Clear();
		}
	}

	// 朝練の種類を取得
	public int GetTrainingType(int char_id) {
		cTrainingSetting temp = settinglist.Find(x => x.CharId == char_id);
		if (temp != null) {
			return temp.TrainingType;
		}
		// 6 is returned when no entry matches char_id.
		return 6;
	}

	// 削除
	public void DeleteData(int char_id) {
		settinglist.RemoveAll(x => x.CharId == char_id);
	}

	// トレーニング情報変更
	public void SetTrainingType(int char_id, int training_type) {
		cTrainingSetting temp = settinglist.Find(x => x.CharId == char_id);

		if (temp != null) {
			temp.SetTrainingType(training_type);
		}
	}

	// データ存在チェック
	public bool CheckDataForCharId(int char_id) {
		return settinglist.Exists(x => x.CharId == char_id);
	}
}
