/*
 * Builds the versus cut-in on every enable. It clones the first child of the pitcher and batter
 * source nodes, places the clones under this object's first and second children, and starts their
 * animators. OnDisable destroys the clones, so each enable starts with fresh copies.
 */
using UnityEngine;
using Library.Common;

/// <summary>
/// 対戦カットイン用モデル
/// </summary>
public class cVsCutinModel : MonoBehaviour 
{
	[SerializeField]
	private GameObject m_PitcherNode = null;
	/// <summary>
	/// Clone made in SetCutinPause and destroyed in OnDisable.
	/// </summary>
	private GameObject m_CopyPitcher = null;
	
	[SerializeField]
	private GameObject m_BatterNode = null;
	private GameObject m_CopyBatter = null;

	//------------------------------
	// 初期化
	//------------------------------
	void Start () 
	{}

	//------------------------------
	// 主処理
	//------------------------------
	void Update () 
	{}

	//--------------------------------
	public void OnEnable()
	{
		SetCutinPause();
	}
	//------------------------------
	public void OnDisable()
	{
		Destroy (m_CopyPitcher);
		Destroy (m_CopyBatter);
	}

	//-------------------------------
	//ピッチャーとバッターをコピーしてカットイン用に配置する
	public void SetCutinPause()
	{
		{
			Transform node = m_PitcherNode.transform.GetChild (0);
			if (node != null) {
				m_CopyPitcher = Instantiate (node.gameObject);
				// Passing false keeps the clone's local position, rotation and scale, which are
				// now relative to the cut-in slot instead of the world.
				m_CopyPitcher.transform.SetParent (this.transform.GetChild(0), false);

				cMotionHandControl hand = m_CopyPitcher.GetComponent<cMotionHandControl> ();
				if (hand != null) 
				{
					//******************
					// キャラ身長位置補正
					Library.Common.telvarenDefine.eCharacterBody body	= (Library.Common.telvarenDefine.eCharacterBody)hand.GetBody();
					// Tall bodies are lowered to -25 on local Y. Other bodies are set to 0,
					// overriding the local Y copied from the source.
					if( body == Library.Common.telvarenDefine.eCharacterBody.Tall )
					{
						//自分を下に持ってくる
						m_CopyPitcher.SetLocalPositionY ( -25.0f );
					}
					else
					{
						m_CopyPitcher.SetLocalPositionY ( 0.0f );
					}

					Vector3 s = node.lossyScale;
					// A negative world X scale marks the source as mirrored. The clone does not
					// inherit that mirroring under its new parent, so its texture is reversed
					// instead.
					if (s.x < 0) {
						hand.ReversalTexture (true);
					}
				}

			}
		}
			
		{
			Transform node = m_BatterNode.transform.GetChild (0);
			if (node != null) {
				m_CopyBatter = Instantiate (node.gameObject);
				m_CopyBatter.transform.SetParent (this.transform.GetChild(1), false);
			
				cMotionHandControl hand = m_CopyBatter.GetComponent<cMotionHandControl> ();
				if (hand != null) 
				{
					//******************
					// キャラ身長位置補正
					Library.Common.telvarenDefine.eCharacterBody body	= (Library.Common.telvarenDefine.eCharacterBody)hand.GetBody();
					if( body == Library.Common.telvarenDefine.eCharacterBody.Tall )
					{
						m_CopyBatter.SetLocalPositionY ( -25.0f );
					}
					else
					{
						m_CopyBatter.SetLocalPositionY ( 0.0f );
					}

					if (node.lossyScale.x < 0) {
						hand.ReversalTexture (true);
					}
				}
			}
		}
		cMotionHandControl pita = m_CopyPitcher.GetComponent<cMotionHandControl> ();
		pita.SetPitcherObject ();
		// Rebind resets the cloned animator before the Wait state is forced. AlwaysAnimate keeps
		// it updating even when its renderers are not visible.
		m_CopyPitcher.GetComponent<Animator> ().Rebind ();
		m_CopyPitcher.GetComponent<Animator> ().Play ("Wait");
		m_CopyPitcher.GetComponent<Animator> ().SetBool ("IsHiSpeed", false);
		m_CopyPitcher.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
		// About 0.01 s later, DelayAniamtion switches the pitcher to its cut-in state.
		Invoke ("DelayAniamtion", 0.01f);

		m_CopyBatter.GetComponent<Animator> ().SetBool ("IsHiSpeed", true);
		m_CopyBatter.GetComponent<Animator> ().SetTrigger ("IsCutin");
	}
	private void DelayAniamtion(){
		m_CopyPitcher.GetComponent<Animator> ().Play ("ks_vsp_k001");

	}
}
