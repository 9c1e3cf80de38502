/*
 * Activates exactly one m_Effects child, chosen by how many of three flags are set and whether
 * _runner is nonzero. It fills that child's images with matching sprites and restarts its group-1
 * tweens. PlayEffect stores the state, then either enables the object so OnEnable replays it, or
 * calls ActiveEffect directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class cHomerunEffect : MonoBehaviour
{
	[SerializeField]
	private	GameObject[]	m_Effects;
	
	[SerializeField]
	private Sprite[] m_Texture;
	
	[SerializeField]
	private	int		m_Runner;

	[SerializeField]
	private	bool	m_Behind;

	[SerializeField]
	private	bool	m_Change;

	[SerializeField]
	private	bool	m_End;

	void OnEnable()
	{
		// 起動している時、今の状態でエフェクトを再生する
		ActiveEffect( m_Runner, m_Behind, m_Change, m_End );
	}

	/// <summary>
	/// 値を受け取ってからエフェクトを再生する。
	/// </summary>
	public void PlayEffect( int _runner, bool _behind, bool _change, bool _end )
	{
		// 値を代入
		m_Runner	= _runner;
		m_Behind	= _behind;
		m_Change	= _change;
		m_End		= _end;

		// 再生
		if(!this.gameObject.activeSelf)
		{
			// アクティブにする
			this.gameObject.SetActive( true );
			//	-> アクティブにしたのでOnEnableが呼ばれ、ActiveEffectが実行される
		}
		else
		{
			ActiveEffect( m_Runner, m_Behind, m_Change, m_End );
		}
	}

	/// <summary>
	/// 子オブジェクトに一つしかactiveがないようにする
	/// </summary>
	public void ActiveEffect( int _runner, bool _behind, bool _change, bool _end )
	{
		int idx = 0;
		int chack = 0;

		// 走者
		if( _behind )
		{
			chack++;
		}

		// 入れ替え
		if( _change )
		{
			chack++;
		}

		// 終わったら
		if( _end )
		{
			chack++;
		}
	
		// Nonzero _runner adds one: _runner 3 with _behind and _end gives 2 + 1 = 3, and all flags
		// plus a runner need index 4.
		if( _runner == 0 )
		{
			// 走者がいない
			idx = chack;
		}
		else
		{
			// 走者がいる
			idx = chack + 1;
		}

		// テクスチャを設定し直す
		SetTexture( _runner, _behind, _change, _end, idx );

		// 子オブジェクトのアクティブ確認
		for( int i = 0 ; i < m_Effects.Length ; i++ )
		{
			if(m_Effects[i].activeSelf)
			{
				// 非表示に
				m_Effects[i].SetActive( false );
			}
		}

		m_Effects[ idx ].SetActive( true );
		this.gameObject.SetActive( true );

		PlayTween();
	}

	// テクスチャセット
	private void SetTexture( int _runner, bool _behind, bool _change, bool _end, int _idx )
	{
		// 画像のコンポーネント取得
		Image[] img = m_Effects[ _idx ].GetComponentsInChildren< Image >();
	
		// 個数
		int cnt = 0;

		// 入れ替え
		if( _change )
		{
			// Images are filled in the order change, behind, end, then runner, so the child needs
			// one Image per set flag plus one for a runner.
			img[ 0 + cnt ].sprite = m_Texture[3];
			cnt++;
		}

		// 走者
		if( _behind )
		{
			img[ 0 + cnt ].sprite = m_Texture[4];
			cnt++;
		}
		
		// 終わったら
		if( _end )
		{
			img[ 0 + cnt ].sprite = m_Texture[5];
			cnt++;
		}
	

		// 走者
		if( _runner != 0 )
		{
			// 走者の人数に応じた画像
			int bitcount = cGameLotData.BitCount( _runner );
			// BitCount must return at least 1 for a nonzero _runner, or this index drops below
			// zero.
			img[ 0 + cnt ].sprite = m_Texture[ bitcount - 1 ];
		}
	}

	private void PlayTween()
	{
		// GetComponentsInChildren skips inactive objects, so only tweens under the effect just
		// activated are restarted.
		cUiTweener[] tween = this.gameObject.GetComponentsInChildren< cUiTweener >();
		if( tween != null )
		{
			if( tween.Length == 0 )
			{
				return;
			}
			
			foreach( cUiTweener _tween in tween )
			{
				if( _tween.TweenGroup == 1 )
				{
					_tween.ResetToBeginning();
					_tween.Play( true );
				}
			}
		}
	}

}
