/*
 * Shows a one-shot event banner. Play maps an event type to a sprite in eventTextSprTbl and to one
 * of two panels: a normal panel with two alternate layouts, or a happy panel. It also plays a
 * jingle for most types. playFlg stays true from Play until Init or EndAnime hides both panels,
 * and GetPlayFlg reports it.
 */
using UnityEngine;
using UnityEngine.UI;
using Library.Common;

public class cOccurrenceController : MonoBehaviour
{
	[SerializeField]
	private GameObject occurcenceNomal;
	[SerializeField]
	private GameObject occurcenceHappy;
	[SerializeField]
	private GameObject nomalObj01;
	[SerializeField]
	private GameObject nomalObj02;
	[SerializeField]
	private GameObject effectObj01;
	[SerializeField]
	private GameObject effectObj02;
	[SerializeField]
	private GameObject textObjNomal;
	[SerializeField]
	private GameObject textObjNomalf;
	[SerializeField]
	private GameObject textObjHappy;
	/// <summary>
	/// Play indexes this table up to 8, so it needs at least nine sprites.
	/// </summary>
	[SerializeField]
	private Sprite[] eventTextSprTbl;

	private bool playFlg = false;

	public void Init()
	{
		playFlg = false;
		EndAnime();
	}

	public void Play(telvarenDefine.eOccurenceType text_type)
	{
		playFlg = true;
		if( eventTextSprTbl != null )
		{
			// Kosyu, AkiKen and AkiTiku use normal layout 2; Nyubu, Draft, TrainingStart and
			// TrainingEnd use layout 1; NatuKousien and HaruKousien use the happy panel.
			if( text_type == telvarenDefine.eOccurenceType.Kosyu )
			{
				DispNomal( 2 ,eventTextSprTbl[0] );
			}
			if( text_type == telvarenDefine.eOccurenceType.NatuKousien )
			{
				DispHappy(eventTextSprTbl[6]);
			}
			if(text_type == telvarenDefine.eOccurenceType.AkiKen)
			{
				DispNomal(2, eventTextSprTbl[2]);
			}
			if(text_type == telvarenDefine.eOccurenceType.AkiTiku)
			{
				DispNomal(2, eventTextSprTbl[1]);
			}
			if(text_type == telvarenDefine.eOccurenceType.HaruKousien)
			{
				DispHappy(eventTextSprTbl[5]);
			}
			if(text_type == telvarenDefine.eOccurenceType.Nyubu)
			{
				DispNomal(1, eventTextSprTbl[3]);
			}
			if(text_type == telvarenDefine.eOccurenceType.Draft)
			{
				DispNomal(1, eventTextSprTbl[4]);
			}
            if(text_type == telvarenDefine.eOccurenceType.TrainingStart)
            {
                DispNomal(1, eventTextSprTbl[7]);
            }
            if(text_type == telvarenDefine.eOccurenceType.TrainingEnd)
            {
                DispNomal(1, eventTextSprTbl[8]);
            }
        }
        // The jingle plays even when the sprite table is null; only the two training types are
        // silent.
        if (text_type == telvarenDefine.eOccurenceType.TrainingStart || text_type == telvarenDefine.eOccurenceType.TrainingEnd)
        {
            //無音
        }
        else
        {
            cSystem.AudioMgr.Play("Sound/Prefab/JIN_028", cAudioManager.eSoundType.SE);
        }
	}

	public void DispNomal(int id, Sprite spr)
	{
		// id 1 shows the 02 object and effect pair, and any other id shows the 01 pair, so exactly
		// one pair is visible.
		if(id == 1)
		{
			if(nomalObj01 != null)
			{
				nomalObj01.SetActive(false);
			}
			if( effectObj01 != null )
			{
				effectObj01.SetActive( false );
			}
			if( nomalObj02 != null )
			{
				nomalObj02.SetActive( true );
			}
			if( effectObj02 != null )
			{
				effectObj02.SetActive( true );
			}
		}
		else
		{
			if(nomalObj01 != null)
			{
				nomalObj01.SetActive(true);
			}
			if( effectObj01 != null )
			{
				effectObj01.SetActive( true );
			}
			if( nomalObj02 != null )
			{
				nomalObj02.SetActive( false );
			}
			if( effectObj02 != null )
			{
				effectObj02.SetActive( false );
			}
		}
		// Both normal text images get the same sprite, so either layout shows the chosen text.
		if( textObjNomal != null )
		{
			Image img = textObjNomal.GetComponent<Image>();
			img.sprite = spr;
		}
		if( textObjNomalf != null )
		{
			Image img = textObjNomalf.GetComponent<Image>();
			img.sprite = spr;
		}
		if( occurcenceNomal != null )
		{
			occurcenceNomal.SetActive( true );
		}
	}

	public void DispHappy(Sprite spr)
	{
		if( textObjHappy != null )
		{
			Image img = textObjHappy.GetComponent<Image>();
			img.sprite = spr;
		}
		if( occurcenceHappy != null )
		{
			occurcenceHappy.SetActive( true );
		}
	}

	public void UnDispNomal()
	{
		if( occurcenceNomal != null )
		{
			occurcenceNomal.SetActive( false );
		}
	}

	public void UnDispHappy()
	{
		if( occurcenceHappy != null )
		{
			occurcenceHappy.SetActive( false );
		}
	}

	/// <summary>
	/// Hides both panels whatever was shown, which makes it safe to call as a reset from Init.
	/// </summary>
	public void EndAnime()
	{
		UnDispNomal();
		UnDispHappy();
		playFlg = false;
	}

	public bool GetPlayFlg()
	{
		return playFlg;
	}

}
