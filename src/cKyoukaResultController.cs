/*
 * Fills a result panel in one of two layouts, switched by m_BaseObj[0] and m_BaseObj[1].
 * SetParameta shows six stat rows from a before/after array and reports whether any level rose.
 * SetSoshituParameta hides those rows and shows the level before and after as text. SetResultText
 * picks a success image. TransitionFSM forwards an event to the PlayMaker FSM, and OK_Press calls
 * back into the top controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class cKyoukaResultController : MonoBehaviour {

    [SerializeField]
    private PlayMakerFSM playmakerFSM;

	[Header("強化画面のトップ")]
	[SerializeField]
	cGakuseiPelvetorController m_PelvetorCtrl;

	[Header("結果のベースオブジェ")]
	[SerializeField]
	GameObject[] m_BaseObj;
	
	[Header("強化合成の結果表示")]
	[SerializeField]
	cKyoukaState[] m_KyoukaState;

	[Header("素質開花の結果表示:文字")]
	[SerializeField]
	Text[] m_SoshituText;

	[Header("強化成功/大成功文字イメージ")]
	[SerializeField]
	Image m_KyoukaResultImg;

	[Header("能力画像リスト")]
	[SerializeField]
	Sprite[] m_StateImgList;

	[Header("成功画像リスト")]
	[SerializeField]
	Sprite[] m_SuccessImgList;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public cKyoukaResultController()
	{
		
	}

	/// <summary>
	/// 固有能力の強化結果文字のセット
	/// </summary>
	/// <param name="mode">0:大成功 1:成功 2:</param>
	public void SetResultText( int mode, bool lvupflg = true)
	{
		// Mode 0 shows m_SuccessImgList[1] and mode 1 shows index 0. Any other mode leaves the
		// image as it was, and lvupflg is never read. SetNativeSize resizes the image to the new
		// sprite.
		switch (mode)
		{
		case 0:
			if (this.m_KyoukaResultImg != null)
			{
				this.m_KyoukaResultImg.sprite = m_SuccessImgList[1];
				this.m_KyoukaResultImg.SetNativeSize();
			}
			break;
		case 1:
			if (this.m_KyoukaResultImg != null)
			{
				this.m_KyoukaResultImg.sprite = m_SuccessImgList[0];
				this.m_KyoukaResultImg.SetNativeSize();
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// 固有能力の変更をセット
	/// </summary>
	/// <param name="para">Para.</param>
	/// <param name="exp">Exp.</param>
	public bool SetParameta( cCharactorData.Parameta para, int exp )
	{
		// Each row i is read at columns 0 to 8: columns 0/1/3/4 hold the current values and 5 to 8
		// the after values, passed in pairs to SetLvData, SetStateData and SetExpData.
		int[,] data = para.GetNowStateArrey( false, exp );

		bool flg = false;

		if (m_BaseObj != null)
		{
			if (m_BaseObj[0] != null)
			{
				m_BaseObj[0].SetActive( true );
			}
			if (m_BaseObj[1] != null)
			{
				m_BaseObj[1].SetActive( false );
			}
		}


		// Assumes m_KyoukaState and m_StateImgList each hold at least six entries; a shorter array
		// throws.
		for (int i = 0; i < 6; i++)
		{
			if (m_KyoukaState[i] != null)
			{
				m_KyoukaState[i].OnSetActive( true );
				if (m_StateImgList[i] != null)
				{
					m_KyoukaState[i].SetStateTextSprite( m_StateImgList[i] );
				}
				// With exp of 0 or less, only the current values are shown and -1 is passed in
				// place of every after value.
				if (exp > 0)
				{
					//レベル上限超えれないので,合成前と合成後を比較して、上がった表記を帰るか否かを操作する
					if (data[i,5] > data[i,1])
					{
						flg = true;
					}

					m_KyoukaState[i].SetLvData( data[i,1], data[i,5] );
					m_KyoukaState[i].SetStateData( data[i,0], data[i,6] );

					// Experience becomes a percentage of its cap, e.g. 30 of 120 before gives 25
					// and 90 of 120 after gives 75.
					float fBef = (float)data[i,4];
					float firsMax = (float)data[i,3];
					float fAft = (float)data[i, 7];
					float aftMax = (float)data[i,8];

					// The extra true argument is sent only for a row whose level rose.
					if ( data[i,5] > data[i,1] )
					{
						m_KyoukaState[i].SetExpData( (fBef / firsMax) * 100 , (fAft / aftMax) * 100, true );
					}else{
						m_KyoukaState[i].SetExpData( (fBef / firsMax) * 100 , (fAft / aftMax) * 100 );

					}


				} else {
					m_KyoukaState[i].SetLvData( data[i,1], -1 );
					m_KyoukaState[i].SetStateData( data[i,0], -1 );

					float val = (float)data[i,4];
					float valmax = (float)data[i,3];
					m_KyoukaState[i].SetExpData( (val / valmax) * 100 );
				}
			}
		}

		// True when at least one row's after level exceeds its before level; it can only become
		// true when exp is above 0.
		return flg;
	}

	/// <summary>
	/// 素質開花の変更をセット
	/// </summary>
	/// <param name="lvbefor">Lvbefor.</param>
	/// <param name="lvafter">Lvafter.</param>
	public void SetSoshituParameta( int lvbefor, int lvafter )
	{

		if (m_BaseObj != null)
		{
			if (m_BaseObj[0] != null)
			{
				m_BaseObj[0].SetActive( false );
			}
			if (m_BaseObj[1] != null)
			{
				m_BaseObj[1].SetActive( true );
			}
		}

		// Hides all six stat rows so that only the level texts stay visible.
		for (int i = 0; i < 6; i++)
		{
			if (m_KyoukaState[i] != null)
			{
				m_KyoukaState[i].OnSetActive( false );
			}
		}

		if (m_SoshituText != null)
		{
			if (m_SoshituText[0] != null)
			{
				// A level of 3 is shown as "lv.3".
				m_SoshituText[0].text = "lv." + lvbefor;
			}
			if (m_SoshituText[1] != null)
			{
				m_SoshituText[1].text = "lv." + lvafter;
			}
		}

	}
	
	/// <summary>
	/// 次のFSM
	/// </summary>
	public void TransitionFSM(string name)
	{
        // If no FSM is assigned, the event is dropped.
        if (playmakerFSM)
        {
            playmakerFSM.SendEvent(name);
        }
    }
    
    /// <summary>
    /// 確認ボタン押されたよ
    /// </summary>
    public void OK_Press()
    {
		// Needs m_PelvetorCtrl set in the inspector; there is no null check.
		m_PelvetorCtrl.OnBuildupAnimeEnd();
    }
}
