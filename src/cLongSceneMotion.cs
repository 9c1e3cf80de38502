/*
 * Forwards pitching and batting animation requests to the cModelAnimation on this object's first
 * child, which must already exist when a method runs. The batter swing can be deferred by a delay
 * given in seconds.
 */
using UnityEngine;

public class cLongSceneMotion : MonoBehaviour {

    string[] m_PitcherMotionList = new string[4];

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// ピッチャーロングシーン開始
    /// </summary>
    public void StartPitcherMotion()
    {
        cModelAnimation _modelAnim = this.transform.GetChild(0).GetComponent<cModelAnimation>();
        _modelAnim.StartPitchingAnimation();
    }

    public void ResetPitcherMotion()
    {
        cModelAnimation _modelAnim = this.transform.GetChild(0).GetComponent<cModelAnimation>();
        _modelAnim.ResetAnimation();
    }

    /// <summary>
    /// バッターロングシーン開始
    /// </summary>
    public void StartBatterSwingMotion(float _time)
    {
        // 座標を生成するのが知らないけど遅れていたのでここで動かしている。
        if (_time > 0.0f)
        {
            // Invoke looks the method up by its name string, so renaming BatterSwingMotion would
            // silently stop delayed swings. Zero or negative delays run the swing immediately.
            Invoke("BatterSwingMotion",_time);
        }
        else
        {
            BatterSwingMotion();
        }
        
    }

    /// <summary>
    /// PlayMakerから呼ぶ用バッターの動作をgameObject.audioSorceをとるように
    /// </summary>
    public void StartBattingRoutine()
    {
        cModelAnimation _modelAnim = this.transform.GetChild(0).GetComponent<cModelAnimation>();
        _modelAnim.StartBattingRoutine();
    }



    //**********最終的な private
    private void BatterSwingMotion()
    {
        cModelAnimation _modelAnim = this.transform.GetChild(0).GetComponent<cModelAnimation>();
        _modelAnim.StartBattingAnimation(3);
    }
}
