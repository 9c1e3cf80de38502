using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using Library.Common;

/// <summary>
/// スライド表示をおこなう
/// </summary>
[AddComponentMenu("Scripts/Behaviour/UserInterface/TweenAnimeUV")]
[RequireComponent(typeof(RawImage))]
public class cTweenAnimeUV : cUiTweener
{
		
	/// <summary>
	/// X座標を反転するかどうか
	/// </summary>
	[SerializeField]
	private bool m_ReverseReferenceX = false;
	/// <summary>
	/// Y座標を反転するかどうか
	/// </summary>
	[SerializeField]
	private bool m_ReverseReferenceY = false;
	/// <summary>
	/// Tween開始時のインデックス
	/// </summary>
	private int m_nFrom;
	/// <summary>
	/// メッシュ
	/// </summary>
	private MeshRenderer m_pMesh;
	/// <summary>
	/// 画像
	/// </summary>
	private RawImage m_pImage;
	/// <summary>
	/// 仮想画面の分割ブロック数
	/// </summary>
	[UnityEngine.SerializeField, Compact]
	private Point m_Partition = new Point();

	/// <summary>
	/// コマ番号
	/// </summary>
	[System.Obsolete("'value' を使用してください。")]
	int alpha { get { return value; } set { this.value = value; } }

	/// <summary>
	/// コマ番号
	/// </summary>
	public int value
	{
		get
		{
			// A MeshRenderer takes priority; the RawImage is used only when the object has no
			// MeshRenderer.
			if (m_pMesh == null) {
				m_pMesh = GetComponent<MeshRenderer>();
			}
			if (m_pMesh == null) {
				if (m_pImage == null) {
					m_pImage = GetComponent<RawImage>();
				}

				if (m_pImage == null) {
					return 0;
				}

				Vector2 pos = new Vector2();
				Rect uv = m_pImage.uvRect;
				pos.x = (m_ReverseReferenceX ? 1 - uv.x - uv.width : uv.x) * m_Partition.x;
				pos.y = (m_ReverseReferenceY ? uv.y : 1 - uv.y - uv.height) * m_Partition.y;

				// Frame number from the UV rect, counted row by row. With a 4×2 grid and
				// UV rect (0.5, 0, 0.25, 0.5): column 2, row 1, frame 4 × 1 + 2 = 6.
				return m_Partition.x * Mathf.RoundToInt(pos.y) + Mathf.RoundToInt(pos.x);
			}

			if (ReferenceEquals(m_pMesh.materials, null) == false) {
				Vector2 pos = new Vector2();
				pos.x = m_pMesh.material.mainTextureOffset.x * m_Partition.x;
				pos.y = m_pMesh.material.mainTextureOffset.y * m_Partition.y;

				return m_Partition.x * Mathf.FloorToInt(pos.y) + Mathf.FloorToInt(pos.x);
			}
			return 0;
		}

		set
		{
			if (m_pMesh == null)
			{
				m_pMesh = GetComponent<MeshRenderer>();
			}
			if (m_pMesh == null)
			{
				if (m_pImage == null)
				{
					m_pImage = GetComponent<RawImage>();
				}
				if (m_pImage != null)
				{
					// The zero checks avoid division by zero; a partition of 0 shows the whole
					// texture on that axis. With a 4×4 grid, frame 6 gives x 0.5, y 0.25 mirrored
					// to 0.5, and size 0.25 × 0.25.
					float x = m_Partition.x != 0 ? (float)(value % m_Partition.x) / (float)m_Partition.x : 0;
					float y = m_Partition.x != 0 && m_Partition.y != 0 ? (float)(value / m_Partition.x) / (float)m_Partition.y : 0;
					float u = m_Partition.x != 0 ? (1f / (float)m_Partition.x) : 1;
					float v = m_Partition.y != 0 ? (1f / (float)m_Partition.y) : 1;
					if (m_ReverseReferenceX)
					{
						x = 1 - x - u;
					}
					// y is mirrored unless m_ReverseReferenceY is set, while x is mirrored only
					// when m_ReverseReferenceX is set.
					if (m_ReverseReferenceY == false)
					{
						y = 1 - y - v;
					}
					m_pImage.uvRect = new Rect(x, y, u, v);
				}
				return;
			}
			// The mesh branch changes nothing unless both partitions are non-zero; every material
			// gets the same offset and scale.
			if (ReferenceEquals(m_pMesh.materials, null) == false && m_Partition.x != 0 && m_Partition.y != 0)
			{
				for (int i = 0; i < m_pMesh.materials.Length; i++)
				{
					float x = (value % m_Partition.x) / (float)m_Partition.x;
					float y = (value / m_Partition.x) / (float)m_Partition.y;
					m_pMesh.materials[i].mainTextureOffset = new Vector2(x, y);
					m_pMesh.materials[i].mainTextureScale = new Vector2(1f / m_Partition.x, 1f / m_Partition.y);
				}
			}
		}
	}

	/// <summary>
	/// イージングを実行する
	/// </summary>
	/// <param name="forward">進行方向(adjustment == trueの場合、forward = !forward)</param>
	public override void Play(bool forward = true)
	{
		base.Play(forward);

		// プリセットが行われている場合、一時停止中のイージングアニメーションを再開させ、
		// プリセットが行われていない場合、最初からイージングアニメーションを開始させます。
		if (m_bPreset == true)
		{
			if (m_bStart == false)
			{
				ResetToBeginning();
			}
			iTween.Resume(gameObject);
		}
	}

	/// <summary>
	/// イージングを停止させ、初期値に戻す
	/// </summary>
	public override void ResetToBeginning()
	{
		base.ResetToBeginning();

		// プリセットが行われている場合、イージングアニメーションを一時停止されます。
		if (m_bPreset == true)
		{
			// コマ番号の初期化
			value = m_nFrom;

			// ターゲットオブジェクトに対してイージングアニメーションを設定します。
			Hashtable hash = new Hashtable();
			hash.Add("from", m_nFrom);
			// Tweens up to the last frame plus 0.9999 so truncation reaches that frame before the
			// end; a 4×2 grid runs to 7.9999.
			hash.Add("to", (m_Partition.x * m_Partition.y - 1) + 0.9999f);
			hash.Add("easetype", m_eEaseType);
			hash.Add("looptype", m_eLoopType);
			hash.Add("time", m_fDuration);
			hash.Add("delay", m_fDelay);
			hash.Add("ignoretimescale", true);
			hash.Add("onupdate", "OnUpdateTween");
			hash.Add("oncomplete", "OnCompleteTween");
			iTween.ValueTo(gameObject, hash);

			// ターゲットオブジェクトに対して設定されているイージングアニメーションを一時停止します。
			iTween.Pause(gameObject);

			// プリセットが完了されます。
			m_bStart = true;
		}
	}

	/// <summary>
	/// インスタンスにコンポーネントを追加
	/// </summary>
	/// <param name="go">ゲームオブジェクト</param>
	/// <param name="duration">機能時間</param>
	public static cTweenAnimeUV Begin(GameObject go, float duration, int coordinate)
	{
		cTweenAnimeUV pRet = Begin<cTweenAnimeUV>(go, duration, iTween.LoopType.none);

		// The start frame is whatever the texture offset currently shows.
		pRet.m_nFrom = pRet.value;

		if (duration <= 0)
		{
			pRet.Animation(1f, true);
			pRet.enabled = false;
		}

		return pRet;
	}

	/// <summary>
	/// 通知
	/// </summary>
	public override bool Notify(cMonoBehaviourEx subject)
	{
		return base.Notify(subject);
	}

	/// <summary>
	/// フィールドの現在値を、開始値に設定します。
	/// </summary>
	public override void SetStartToCurrentValue()
	{
		// 現在指定されているindexを変数に代入
		m_nFrom = value;
	}

	/// <summary>
	/// フィールドの現在値を、終了値に設定します。
	/// </summary>
	public override void SetEndToCurrentValue()
	{
	}

	/// <summary>
	/// イージングの処理
	/// </summary>
	/// <param name="factor">進度</param>
	/// <param name="is_finished">完了時かどうか</param>
	protected override void OnUpdate (float factor, bool is_finished)
	{
		// Always spans frame 0 to the last frame regardless of m_nFrom; a 4×2 grid at factor 0.5
		// gives 7.9999 × 0.5 → frame 3.
		value = (int)((m_Partition.x * m_Partition.y - 1 + 0.9999f) * factor);
	}

	/// <summary>
	/// 指定コマ番号にイージングされた時、実行されるiTWeenのコールバック関数
	/// </summary>
	/// <param name="value">コマ番号</param>
	protected void OnUpdateTween(int value)
	{
		this.value = value;
	}

	/// <summary>
	/// イージング完了時に実行されるiTWeenのコールバック関数
	/// </summary>
	protected void OnCompleteTween()
	{
		// ループタイプがnoneの時だけ
		if (m_eLoopType != iTween.LoopType.none)
		{
			return;
		}

		if (ReferenceEquals(m_pOnFinished, null) == false)
		{
			m_pOnFinished.Invoke();
		}

		enabled = false;
	}

	/// <summary>
	/// 値を範囲内に丸める
	/// </summary>
	void OnValidate()
	{
		// Keeps each partition at least 1, so a grid set in the inspector has at least one frame.
		if (m_Partition.x < 1) { m_Partition.x = 1; }
		if (m_Partition.y < 1) { m_Partition.y = 1; }
	}

}
