using UnityEngine;


/// <summary>
/// Hides the linked object while an animation runs and shows it again when the animation ends;
/// StartAnimation and EndAnimation are meant to be called from animation events.
/// </summary>
public class cUniformEditAnimeEvent : MonoBehaviour {

    [SerializeField]
    [Header("アニメーション開始に無効、終了時に有効にするオブジェクト1")]
    GameObject m_ActiveObject;
    

	// Use this for initialization
	void Awake () {
        if(m_ActiveObject != null)
        {
            // Starts hidden so it stays invisible until the first EndAnimation call.
            m_ActiveObject.SetActive( false );
        }
	}

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// アニメーション開始
    /// </summary>
    public void StartAnimation()
    {
        if(m_ActiveObject != null)
        {
            m_ActiveObject.SetActive( false );
        }
    }

    /// <summary>
    /// アニメーション終了
    /// </summary>
    public void EndAnimation()
    {
        if( m_ActiveObject != null )
        {
            m_ActiveObject.SetActive( true );
        }
    }
}
