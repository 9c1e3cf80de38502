/*
 * Serializable pair of a character id and the training type chosen for it, used as one entry of
 * the setting lists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;			// Listをジェネリックで使用

[Serializable]
public class cTrainingSetting {

	[SerializeField]		int	charid;							// キャラID
	[SerializeField]		int trainingtype;					// トレーニングメニュー

	// コンストラクタ

	// 空
	public cTrainingSetting() {
		this.charid = -1;
		this.trainingtype = 0;
	}

	public cTrainingSetting(cTrainingSetting set_data) {
		this.charid = set_data.CharId;
		this.trainingtype = set_data.TrainingType;
	}

	public cTrainingSetting(int char_id, int training_type) {
		this.charid = char_id;
		this.trainingtype = training_type;
	}

	// プロパティ
	public int CharId {
		get { return this.charid; }
		set { this.charid = value; }
	}

	public int TrainingType {
		get { return this.trainingtype; }
		set { this.trainingtype = value; }
	}

	// クローン生成メソッド

	public cTrainingSetting CreateData() {
		// Returns a new object through the copy constructor, so list code can store it without
		// sharing this instance.
		return new cTrainingSetting(this);
	}

	// キャラIDの設定
	public void SetCharId(int set_id) {
		charid = set_id;
	}

	// 朝練の種類
	public void SetTrainingType(int set_type) {
		trainingtype = set_type;
		// Clamps to 0..6; the TrainingType property setter does not clamp.
		if (trainingtype < 0) {
			trainingtype = 0;
		}
		if (trainingtype > 6) {
			trainingtype = 6;
		}
	}
}
