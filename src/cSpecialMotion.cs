/*
 * Plays a named special animation on a pitcher or batter found by scene path, and moves a ball and
 * effect objects between hands and their own parents as the animation frame advances. OnEnable
 * finds the nodes, starts the motion state, looks up its clip, spawns ball and bat effects, puts
 * the ball in the right hand and moves the listed ball effects under the ball. LateUpdate turns
 * the animator's normalized time into a frame number. When that frame reaches m_ReleaseBallFrame,
 * the ball and its effects return to their saved parents, and each hand effect binds to a hand at
 * its own frame. Update keeps the bat effect on the right hand bone, and OnDisable re-shows the
 * catcher and umpire and destroys the bat effect.
 */
using UnityEngine;
using System;
using DG.Tweening;
using Library.Common;

public class cSpecialMotion : MonoBehaviour
{
	[SerializeField]
	private string m_MotionName = "ks_psk_k001";
	[SerializeField]
	private string m_CameraName = "ks_psk_k001_cam";
	[SerializeField]
	private bool m_bPitcher = true;

	// ヒエラルキーに依存するので名前検索
	GameObject		m_CharactorNode;
	
	Animator		m_Animation;
	
	GameObject		m_BallNode;
	Transform		m_BatNode;
	
	[SerializeField]	GameObject	m_EffectBall = null;
	[SerializeField]	GameObject	m_EffectBat = null;
	GameObject		m_EffectBatInstance = null;

	[SerializeField]
	private Vector3 m_StaticBallEffectOffset = Vector3.zero;

	GameObject		m_CatcherNode;
	GameObject		m_UmpireNode;

	GameObject		m_ParentNode;

	[RangeAttribute(0, 400), HeaderAttribute("ボールエフェクト関連")]
	[SerializeField]	int		m_ReleaseBallFrame;
	[SerializeField]	string[]	m_StaticBallEffectPath;

	[SerializeField, HeaderAttribute("手エフェクト関連")]	cStaticHandEffectInfo[]	m_StaticHandEffectInfo;

	AnimationClip		m_CurAnimationClip;
	Transform			m_BallParent;

	tagStaticBallEffectInfo[]	m_StaticBallEffectInfo;

	bool	m_IsReleasedBall;
	/// <summary>
	/// Set in OnEnable when m_ParentNode has a negative local x scale; it then mirrors the canvas
	/// children and the bat effect.
	/// </summary>
	bool	bReverse; //反転フラグ

	void Update()
	{
		//	遅延再生中は特殊演出再生しない
		if (cSystem.SceneCtrl.GetFrameRate () == telvarenDefine.HI_SPEED_FPS) {
			return;
		}

		// バットエフェクト用
		//====================
		if(m_EffectBatInstance != null)
		{
			m_EffectBatInstance.transform.position = m_BatNode.position;
			m_EffectBatInstance.transform.rotation = m_BatNode.rotation;
			
			//ボールの移動方向が中心ラインに対して-方向の場合反転した位置にエフェクトを表示する
			if (bReverse)
			{
				// The bone rotation was just copied onto the holder, so these mirrored angles are
				// rebuilt from the unmirrored pose on every frame rather than piling up.
				m_EffectBatInstance.transform.SetAngle(m_EffectBatInstance.transform.eulerAngles.x , (-m_EffectBatInstance.transform.eulerAngles.y) , ((-m_EffectBatInstance.transform.eulerAngles.z) + 180));
			}
		}
	}
	
	void LateUpdate()
	{
		if( m_Animation != null )
		{
			AnimatorStateInfo stateInfo = m_Animation.GetCurrentAnimatorStateInfo(0);
			// For example, a 30 fps clip 2 seconds long at normalizedTime 0.5 gives frame 30. With
			// no clip the frame stays 0, so only a release frame of 0 is ever reached.
			float	frame = m_CurAnimationClip == null ? 0 : m_CurAnimationClip.frameRate * m_CurAnimationClip.length * stateInfo.normalizedTime;

			if(!m_IsReleasedBall)
			{
				// Runs once, because m_IsReleasedBall then stays true until the next OnEnable.
				if(frame >= m_ReleaseBallFrame)
				{
					if(m_StaticBallEffectInfo != null)
					{
						foreach(var info1 in m_StaticBallEffectInfo)
						{
							info1.Own.SafeSetParent(info1.Parent);
						}
					}

					m_BallNode.SafeSetParent(m_BallParent);
					m_IsReleasedBall = true;
				}
				else if(m_StaticBallEffectInfo != null)
				{
					foreach(var info1 in m_StaticBallEffectInfo)
					{
						// Until release, each ball effect is pinned each frame at the same offset
						// under the ball.
						info1.Own.SetLocalPosition(m_StaticBallEffectOffset);
					}
				}
			}

			if(m_StaticHandEffectInfo != null)
			{
				foreach(var info1 in m_StaticHandEffectInfo)
				{
					if(info1 != null)
					{
						// Each hand effect checks the frame against its own bind frame, whether or
						// not the ball has been released.
						info1.Update(this, m_CharactorNode, frame);
					}
				}
			}
		}
	}

	void OnEnable()
	{
		m_CatcherNode = GameObject.Find("UpScene/Catcher");
		m_UmpireNode = GameObject.Find("UpScene/Umpire");

		if(m_bPitcher)
		{
			m_CharactorNode = GameObject.Find( "UpScene/Pitcher" );
			m_ParentNode = m_CharactorNode;
		}
		else
		{
			m_CharactorNode = GameObject.Find( "UpScene/Batter/BatterPosition" );
			// For the batter, the parent of BatterPosition is the node whose scale decides
			// mirroring.
			m_ParentNode = m_CharactorNode.transform.parent.gameObject;

			if(m_UmpireNode != null)
			{
				m_UmpireNode.SetActive(false);
			}

			if(m_CatcherNode != null)
			{
				m_CatcherNode.SetActive(false);
			}

			if(m_EffectBat != null)
			{
				// The first child of the character node holds the model and its Animator; this is
				// the path to its right hand bone.
				m_BatNode = m_CharactorNode.transform.GetChild(0).FindChild( "Root/Hip/Body/Chest/R_shoulder/R_arm/R_elbow/R_wrist/R_hand");

				if(m_BatNode != null)
				{
					// An empty holder at the scene root; Update copies the bone's position and
					// rotation onto it each frame.
					m_EffectBatInstance = new GameObject("BatEffect");
					GameObject root = Instantiate(m_EffectBat) as GameObject;
					root.transform.SetParent(m_EffectBatInstance.transform, false);

					root.ReattachParticleShader(true, true);
				}
			}
		}

		m_Animation = m_CharactorNode.transform.GetChild(0).GetComponent<Animator>();

		GameObject	hand_l = m_CharactorNode.FindDeep("L_hand");
		GameObject	hand_r = m_CharactorNode.FindDeep("R_hand");

		// A negative x scale means the character is mirrored.
		bReverse = m_ParentNode.transform.localScale.x < 0;
		//スケールマイナスならば反転する
		if(bReverse)
		{
			// UI
			Transform	t_parent1 = this.transform.FindChild("Camera_UI/Canvas");
			if(t_parent1 != null)
			{
				for(int i = 0; i < t_parent1.childCount; ++i)
				{
					Transform	m_WorkTransform1 = t_parent1.GetChild(i);
					Vector3		m_WorkScale = m_WorkTransform1.localScale;
					// For example, a child x scale of 1 becomes -1.
					m_WorkScale.x *= -1;
					m_WorkTransform1.localScale = m_WorkScale;
				}
			}
			// kouka UI
			t_parent1 = this.transform.FindChild("Camera_UI_kouka/Canvas");
			if(t_parent1 != null)
			{
				for(int i = 0; i < t_parent1.childCount; ++i)
				{
					Transform	m_WorkTransform1 = t_parent1.GetChild(i);
					Vector3		m_WorkScale = m_WorkTransform1.localScale;
					m_WorkScale.x *= -1;
					m_WorkTransform1.localScale = m_WorkScale;
				}
			}
		}

		// ステートセットアップ
		m_Animation.Play(m_MotionName);

		// アニメーション情報取得
		RuntimeAnimatorController animatorController = m_Animation.runtimeAnimatorController;
		// The clip must have exactly the same name as the played state; if none matches,
		// m_CurAnimationClip is null.
		m_CurAnimationClip = Array.Find(animatorController.animationClips, (AnimationClip AnimationClip) => {
			return AnimationClip.name.Equals(m_MotionName);
		});

		// ボール発射エフェクトノード設定
		if(m_EffectBall != null)
		{
			m_BallNode = GameObject.Find("UpScene/Ball");

			if(m_BallNode != null)
			{
				// The effect is placed at the scene ball's local origin and starts inactive.
				GameObject instance = GameObject.Instantiate(m_EffectBall) as GameObject;

				instance.ReattachParticleShader(true, true);
				instance.transform.SetParent(m_BallNode.transform, false);
				instance.transform.SetLocalPosition(Vector3.zero);

				instance.SafeSetActivate(false, false);
			}
		}

		// 0だと次のLateUpdateを待たずに手に持たせてしまうので回避
		m_IsReleasedBall = (m_ReleaseBallFrame == 0);
		if(m_ReleaseBallFrame > 0)
		{
			// Overwrites m_BallNode with the ball under this object, so the scene ball is used
			// only when the release frame is 0.
			m_BallNode = this.transform.Find("dakyu_null/Ball").gameObject;
			// Saved so that LateUpdate can return the ball to this parent at release.
			m_BallParent = m_BallNode.transform.parent;

			if(hand_r)
			{
				// ココでシェーダーを貼る
				m_BallNode.SafeSetParent(hand_r);
				m_BallNode.ReattachRendererShader(true, true);
			}
		}

		if(m_StaticBallEffectPath != null)
		{
			// Slots for paths that are not found keep their default, with null Own and Parent.
			m_StaticBallEffectInfo = new tagStaticBallEffectInfo[m_StaticBallEffectPath.Length];
			for(int i = 0; i < m_StaticBallEffectPath.Length; ++i)
			{
				GameObject obj_ball_effect = this.FindDeep(m_StaticBallEffectPath[i]);
				if(!obj_ball_effect)
				{
					continue;
				}

				// The original parent is kept so that LateUpdate can restore the effect at
				// release.
				m_StaticBallEffectInfo[i] = new tagStaticBallEffectInfo
				{
					Own = obj_ball_effect.transform,
					Parent = obj_ball_effect.transform.parent,
				};

				if(m_BallNode)
				{
					// シェーダーを貼る
					obj_ball_effect.SafeSetParent(m_BallNode);
					obj_ball_effect.ReattachParticleShader(true, true);
				}
			}
		}
	}

	void OnDestroy()
	{
		if(m_StaticHandEffectInfo != null)
		{
			foreach(var info1 in m_StaticHandEffectInfo)
			{
				if(info1 != null)
				{
					info1.Dispose();
				}
			}
		}

		// エディタのホットコンパイルでDestroyに来ないと抑止できないリソースを開放する(実行時には実行しない)
		if(!Application.isEditor)
		{
			m_StaticBallEffectInfo = null;
		}

		if(m_StaticBallEffectInfo != null)
		{
			foreach(var info1 in m_StaticBallEffectInfo)
			{
				if(info1.Own)
				{
					DestroyObject(info1.Own);
				}
			}
		}

		m_StaticBallEffectInfo = null;
	}

	void OnDisable( )
	{
		if(m_UmpireNode != null)
		{
			m_UmpireNode.SetActive(true);
		}

		if(m_CatcherNode != null)
		{
			m_CatcherNode.SetActive(true);
		}


		// The holder is recreated on the next OnEnable if a bat effect is set.
		if(m_EffectBatInstance != null)
		{
			Destroy(m_EffectBatInstance);
		}
	}

	[Serializable]
	sealed class cStaticHandEffectInfo : IDisposable
	{
		[SerializeField]                    private string  m_Path;
		[SerializeField]                    private Vector3 m_Offset;
		[SerializeField]                    private eHandedness m_Handedness;
		[SerializeField, RangeAttribute(0, 400)]	private int m_Frame;

		// その他
		bool		m_IsBind    = false;

		Transform	m_Object    = null;

		enum eHandedness
		{
			[LabeledEnum("L_hand")] Left,
			[LabeledEnum("R_hand")] Right,
		}

		public void Update(cSpecialMotion own, GameObject character_node, float frame)
		{
			if(!m_IsBind)
			{
				if(!character_node || !own || frame < m_Frame)
				{
					return;
				}

				// The label on the enum value gives the bone name searched under the character.
				GameObject	hand = character_node.FindDeep(LabeledEnumAttribute.GetLabel(m_Handedness));
				if(!hand)
				{
					return;
				}

				// An early return leaves m_IsBind false, so binding is tried again on the next
				// frame.
				m_Object = own.transform.FindChild(m_Path);
				if(!m_Object)
				{
					return;
				}

				m_Object.SafeSetParent(hand);
				m_IsBind = true;
			}
			else
			{
				if(!m_Object)
				{
					return;
				}

				// The offset is local to the hand and is applied again on every frame after
				// binding.
				m_Object.SetLocalPosition(m_Offset);
			}
		}

		public void Dispose()
		{
			if(m_Object)
			{
				// m_Object is set only when its path was found, so a hand effect that never bound
				// destroys nothing.
				DestroyObject(m_Object.gameObject);
			}
		}
	}

	/// <summary>
	/// Pairs a ball effect with the parent it had before OnEnable moved it under the ball.
	/// </summary>
	struct tagStaticBallEffectInfo
	{
		public Transform Parent;
		public Transform Own;
	}
}
