/*
 * Plays a song clip and reveals a set of UI images one after another by growing each fillAmount,
 * then sends an event to a state machine and removes itself. Setup runs in the first Update: it
 * stops the current BGM, starts this clip and shares m_Length minus two seconds evenly among the
 * images.
 */
using UnityEngine;

public class cSongEffect : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Image[] m_SongTextImage;
    [SerializeField]
    private AudioSource m_BGM;
    [SerializeField]
    private float m_Length;

    private float m_ShowOneCompTime;
    private float m_Time;
    private int m_Index;

    //演出終了
    private bool m_bComplete;
    private bool m_init;

	// Use this for initialization
	void Start () {
        this.m_init = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (this.m_bComplete) {
            return;
        }
        if (m_init == false)
        {
            cSystem.AudioMgr.Stop(cSystem.AudioMgr.GetBgmID(cSystem.AudioMgr.pBgmGroup));
            if (this.m_BGM != null)
            {
                cSystem.AudioMgr.ChangeSnapshot(cAudioManager.eSnapshot.Main, 0);
                cSystem.AudioMgr.RegisterValue(this.m_BGM.name, this.m_BGM);
                cSystem.AudioMgr.Play(this.m_BGM, cAudioManager.eSoundType.Jingle, 0);
            }
            // For example, m_Length 20 and 6 images give 3 seconds per image, leaving 2 seconds
            // after the last one.
            this.m_ShowOneCompTime = (this.m_Length-2.0f)  / this.m_SongTextImage.Length;
            this.m_Time = 0.0f;
            this.m_Index = 0;
            this.m_init = true;
        }

        this.m_Time +=  Time.deltaTime;
        this.m_SongTextImage[this.m_Index].fillAmount = this.m_Time / this.m_ShowOneCompTime;
        // Time past the step is dropped when m_Time resets to zero.
        if (this.m_ShowOneCompTime <= this.m_Time)
        {
            this.m_SongTextImage[this.m_Index].fillAmount = 1.0f;
            this.m_Index++;
            this.m_Time = 0.0f;
        }
        if (this.m_SongTextImage.Length <= this.m_Index)
        {
            // m_bComplete stops later frames from sending the event again, and the component is
            // destroyed 1.5 seconds later.
            this.m_bComplete = true;
            GameObject.Find("BaseBallGameMain").GetComponent<PlayMakerFSM>().SendEvent("TRANSITION");
            GameObject.Destroy(this, 1.5f);
        }
	}
}
