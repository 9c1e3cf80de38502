/*
 * Holds one character's training outcome: the number, name, training type, and the level and
 * points before and after. The MonoBehaviour has no logic; cTrainingResultData is the plain data
 * class, set in one call by SetData and read through the getters.
 */
using UnityEngine;

// 一人分の設定データ
public class cTrainingResult : MonoBehaviour {

    // Use this for initialization
    void Awake () {

    }

    // Update is called once per frame
    void Update () {

    }
}

public class cTrainingResultData {

    private int charNum;                    // キャラクタ番号
    private string charName;                // キャラクタ名
    private int trainingType;               // 特訓の種類 
    private int oldLevel;                   // レベル
    private int oldPoint;                   // ポイント
    private int newLevel;                   // レベル
    private int newPoint;                   // ポイント

    /// <summary>
    /// Calls initData, so the getters return zeros and an empty name until SetData is called.
    /// </summary>
    public cTrainingResultData() {
        initData();
    }

    public void initData() {
        charNum = 0;    // キャラクタ番号
        charName = "";    // 名前
        trainingType = 0;   // 特訓の種類 
        oldLevel = 0;       // レベル
        oldPoint = 0;       // ポイント
        newLevel = 0;       // レベル
        newPoint = 0;       // ポイント
    }

    /// <summary>
    /// Replaces all seven values at once; the old and new pairs let callers compare level and
    /// points before and after the training.
    /// </summary>
    public void SetData(
        int char_num,
        string char_name,
        int training_type,
        int old_lv,
        int old_point,
        int new_lv,
        int new_point
        ) {
        this.charNum = char_num;
        this.charName = char_name;
        this.trainingType = training_type;
        this.oldLevel = old_lv;
        this.oldPoint = old_point;
        this.newLevel = new_lv;
        this.newPoint = new_point;
    }

    public int GetCharNum() {
        return charNum;
    }
    public string GetCharName() {
        return charName;
    }
    public int GetTrainingType() {
        return trainingType;
    }
    public int GetOldLevel() {
        return oldLevel;
    }
    public int GetOldPoint() {
        return oldPoint;
    }
    public int GetNewLevel() {
        return newLevel;
    }
    public int GetNewPoint() {
        return newPoint;
    }
}
