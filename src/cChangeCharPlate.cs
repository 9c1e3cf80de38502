/*
 * A UI plate that shows one player's data: the name, six ability values with their levels, a face
 * image, a position label, a pitcher role or position name, and throwing and batting hands, plus
 * icons for selection, injury, condition animation and item effects. SetPlayerData or
 * SetPlayerDataItem clears the selection, stores the record and calls SetStatus, which redraws
 * every bound field from it. Start and OnEnable redraw as well, and SetStatus does nothing while
 * no record is held. OnSelect toggles the selection mark and reports the player's id to an
 * optional cMemberChange given through SetMemberChange. DispStatusObject switches between the
 * pitcher and batter status groups.
 */
using UnityEngine;
using UnityEngine.UI;

public class cChangeCharPlate : MonoBehaviour
{
	[SerializeField]
	[Header("顔アイコンの管理")]
	cFacePlate	face;
	[SerializeField]
	[Header("選択中アイコン")]
	GameObject	SelectIconObj;
	[Header("調子アニメーション")]
	[SerializeField]
	GameObject tensionAnimeObj;
	[SerializeField]
	[Header("怪我アイコン")]
	GameObject	kegaIconObj;
	[SerializeField]
	[Header("アイテム効果発生中アイコン")]
	GameObject	itemEffectIconObj;
	[Header("背景プレート")]
	[SerializeField]
	Image		positionPlate;
	[Header("名前背景プレート")]
	[SerializeField]
	Image		namePlate;
	[SerializeField]
	[Header("名前テキスト")]
	Text		nameText;
	[Header("守備適正文字列")]
	[SerializeField]
	Text		m_PositionText;
	[Header("投手属性")]
	[SerializeField]
	Text		m_PitchType;
	[Header("利き腕")]
	[SerializeField]
	Text		m_Hand;

	// ステータスパネルのオブジェクト
	[SerializeField]
	[Header("投手ステータス群")]
	GameObject	statusObjectP;
	[Header("打者ステータス群")]
	[SerializeField]
	GameObject	statusObjectB;
	[Header("球威値テキスト")]
	[SerializeField]
	Text		kyuiStText;
	[SerializeField]
	[Header("変化球値テキスト")]
	Text		henkaStText;
	[Header("スタミナ値テキスト")]
	[SerializeField]
	Text		staminaStText;
	[Header("球威レベルテキスト")]
	[SerializeField]
	Text		kyuiLvText;
	[Header("変化球レベルテキスト")]
	[SerializeField]
	Text		henkaLvText;
	[SerializeField]
	[Header("スタミナレベルテキスト")]
	Text		staminaLvText;
	[SerializeField]
	[Header("長打値テキスト")]
	Text		choudaStText;
	[Header("功打値テキスト")]
	[SerializeField]
	Text		koudaStText;
	[SerializeField]
	[Header("守走値テキスト")]
	Text		shusouStText;

	[SerializeField]
	[Header("長打レベルテキスト")]
	Text		choudaLvText;
	[Header("功打レベルテキスト")]
	[SerializeField]
	Text		koudaLvText;
	[Header("守走レベルテキスト")]
	[SerializeField]
	Text		shusouLvText;


	/// <summary>
	/// Record drawn by SetStatus. It is null until a Set call, and Init sets it back to null.
	/// </summary>
	cCharactorData.Parameta charPara;
	/// <summary>
	/// Shown status group: 0 is the pitcher group and 1 is the batter group. A tap request flips
	/// it.
	/// </summary>
	int dispType;
	bool m_SelectFlg;
	bool	m_TensionUseFlg;		// 調子変化フラグ
	/// <summary>
	/// Passed to each GetNow...Item getter. Only SetPlayerDataItem sets it, and Init clears it.
	/// </summary>
	bool itemFlg;
	Color[]	m_DefaultStColors;		// 能力値テキストの元の色
	GameObject	myObj { get; set; }		// 保持しているプレイヤー実体

	/// <summary>
	/// Optional receiver of selection changes. OnSelect checks it for null before calling it.
	/// </summary>
	cMemberChange	m_MemberChange
	{
		get; set;
	}
	public readonly string TRANING_ICON_URL = "main_button_";
	public readonly int TRANING_ICON_NUM = 3;
	//-------------------------------------------------------
	// Use this for initialization
	void Awake () {
		m_SelectFlg = false;
		m_TensionUseFlg = true;	// 調子変化を使用
	}

	void Start()
	{
		// Clears the name first, and SetStatus then overwrites it when a record is already held.
		SetName("");
		SetStatus();
	}

	public void OnEnable()
	{
		SetStatus();
	}

	/// <summary>
	/// Resets the flags and record only. The selection icon and the texts keep what they show.
	/// </summary>
	public void Init()
	{
		m_SelectFlg = false;
		charPara = null;
		m_TensionUseFlg = true;
		itemFlg = false;
	}

	// 名前文字列のセット
	public void SetName(string name_text)
	{
		if(nameText)
		{
			nameText.text	= name_text;
		}
	}

	public void	SetStatus()
	{
		// With no record the plate keeps whatever it showed before.
		if(charPara == null)
		{
			return;
		}

		SetName("" + charPara.GetFamilyName());

		// 能力の数値文字列をセットする
		if(kyuiStText != null)  kyuiStText.text = "" + charPara.GetNowFstItem(itemFlg);
		if(henkaStText != null) henkaStText.text = "" + charPara.GetNowBrkItem(itemFlg);
		if(staminaStText != null) staminaStText.text = "" + charPara.GetNowStaItem(itemFlg);
		if(koudaStText != null) koudaStText.text = "" + charPara.GetNowTecItem(itemFlg);
		if(choudaStText != null) choudaStText.text = "" + charPara.GetNowPowItem(itemFlg);
		if(shusouStText != null) shusouStText.text = "" + charPara.GetNowRunItem(itemFlg);

		// 調整レベルの数値文字列をセットする
		if(kyuiLvText != null)  kyuiLvText.text = "lv." + charPara.lvfst;
		if(henkaLvText != null) henkaLvText.text = "lv." + charPara.lvbrk;
		if(staminaLvText != null) staminaLvText.text = "lv." + charPara.lvsta;
		if(koudaLvText != null) koudaLvText.text = "lv." + charPara.lvtec;
		if(choudaLvText != null) choudaLvText.text = "lv." + charPara.lvpow;
		if(shusouLvText != null) shusouLvText.text = "lv." + charPara.lvrun;

		if(face != null)
		{
			face.ChangeSenshuFaceImg(charPara);
		}

		// 守備適正の表示を行う
		string str_kind = "";
		string str_position = "";	// 守備位置の文字列

		// Indexed directly by mainposition, so a value outside 0 to 9 throws
		// IndexOutOfRangeException. For a catcher, entry 2 is empty, so m_PitchType shows nothing.
		string []			str_position_text =
		{
			"",
			"ピッチャー",
			  "",
			  "ファースト",
			  "セカンド",
			  "サード",
			  "ショート",
			  "レフト",
			  "センター",
			  "ライト"
		};
		str_position = str_position_text[charPara.mainposition];

		// Reset on every redraw so a reused plate does not keep the pitcher size of 21.
		m_PitchType.fontSize = 18;
		// 守備位置の文字列を求める
		if(charPara.mainposition == 1)
		{
			str_kind = "投手";
			// Any pitchtype other than 0 gets the closer text. Either text replaces the table
			// entry.
			if(charPara.pitchtype == 0) {
				str_position = "先発";
			} else
			{
				str_position = "抑え";
			}
			m_PitchType.fontSize = 21;

		} else if(charPara.mainposition == 2)
		{
			str_kind = "捕手";

		} else if(charPara.mainposition >= 3 && charPara.mainposition <= 6)
		{
			str_kind = "内野";

		} else
		{
			// Everything not matched above gets the outfield label. This includes 7 to 9 and also
			// 0.
			str_kind = "外野";
		}

		m_PositionText.text	= str_kind;
		m_PitchType.text	= str_position;

		// 選手データの利き腕を計算する
		string	str_dominant	= "";
		// Throwing: 0 is right and anything else is left. Batting: 0 is right, 1 is left and
		// anything else is both sides. For example, 1 and 2 give "左投両打".
		if(charPara.pittingdominant == 0)
		{
			str_dominant	= "右投";
		} else
		{
			str_dominant	= "左投";
		}
		if(charPara.battingdominant == 0)
		{
			str_dominant	= str_dominant + "右打";
		} else
		if(charPara.battingdominant == 1)
		{
			str_dominant	= str_dominant + "左打";
		} else
		{
			str_dominant	= str_dominant + "両打";
		}
		m_Hand.text	= str_dominant;

		// The injured case sets a colour; an uninjured player gets the texts' original colours back.
		Text[] st_texts = { kyuiStText, henkaStText, staminaStText, koudaStText, choudaStText, shusouStText };
		// Captured once, on the first redraw that has a record, so the colours can be restored
		// after an injured player. Slots for null texts keep the default Color.
		if(m_DefaultStColors == null)
		{
			m_DefaultStColors = new Color[st_texts.Length];
			for(int i = 0; i < st_texts.Length; i++)
			{
				if(null != st_texts[i])	m_DefaultStColors[i] = st_texts[i].color;
			}
		}
		if(charPara.injury){
			// A fixed colour applied to every bound ability text while injury is true.
			Color32 col = new Color32((byte)0, (byte)73, (byte)209, (byte)255);
			if(null != kyuiStText)		kyuiStText.color = col;
			if(null != henkaStText)		henkaStText.color = col;
			if(null != staminaStText)	staminaStText.color = col;
			if(null != koudaStText)			koudaStText.color = col;
			if(null != choudaStText)		choudaStText.color = col;
			if(null != shusouStText)		shusouStText.color = col;
		} else
		{
			for(int i = 0; i < st_texts.Length; i++)
			{
				if(null != st_texts[i])	st_texts[i].color = m_DefaultStColors[i];
			}
		}
	}
///////////////////////////////////////////////////////////////////
// メンバー編成からこれらの関数を呼び出すため必要なものを流用
	// スプライト用の読み込みメソッド
	public static Sprite SpriteLoad(string file_name, string sprite_name)
	{
		// Loads every sprite under the Resources path and returns the first whose name matches
		// exactly. It returns null when none matches.
		Sprite[] all = Resources.LoadAll<Sprite>(file_name);
		return System.Array.Find<Sprite>(all, (Sprite sprite) => 
			{
				return sprite.name.Equals(sprite_name);
			});
	}

	// プレイヤーデータを呼ぶ
	public void SetPlayerData(cCharactorData.Parameta set_data)
	{
		// Showing a new player drops any selection. SelectIconObj must be assigned here, and again
		// in OnSelect and UnSelect.
		m_SelectFlg = false;
		SelectIconObj.SetActive(false);

		charPara	= set_data;
		SetStatus();
	}

	public void SetPlayerDataItem(cCharactorData.Parameta set_data, bool item_flg)
	{
		m_SelectFlg = false;
		// SetPlayerData leaves this flag at its previous value. Here it is replaced before the
		// redraw.
		itemFlg = item_flg;
		SelectIconObj.SetActive(false);

		charPara	= set_data;
		SetStatus();
	}

	// m_MemberChange をセットする
	public void	SetMemberChange(cMemberChange set_obj)
	{
		m_MemberChange	= set_obj;
	}

	public void DispStatusObject(int disp_type)
	{
		// タップされたら
		if(disp_type == 2)
		{
			// A value of 2 is a tap: it flips the current group (0 becomes 1, 1 becomes 0) and
			// plays a sound. Values 0 and 1 are applied silently. Any other stored value shows the
			// batter group.
			disp_type	= (dispType + 1) % 2;
			cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE, 0f, null);
		}

		dispType	= disp_type;
		if(dispType == 0)
		{
			statusObjectP.SetActive(true);
			statusObjectB.SetActive(false);
		} else
		{
			statusObjectP.SetActive(false);
			statusObjectB.SetActive(true);
		}
	}

	public void SetPositionPlate(Sprite set_img)
	{
		if(positionPlate!=null)
		{
			positionPlate.sprite	= set_img;
		}
	}

	public void SetNamePlate(Sprite set_img)
	{
		if(namePlate!=null)
		{
			namePlate.sprite	= set_img;
		}
	}

	// 調子アイコンセット
	public void	SetTensionIcon(int set_tensionnum)
	{
		// The number goes to the Animator integer "AnimeNum". What each value shows depends on the
		// controller.
		if(tensionAnimeObj != null)
		{
			Animator	anime	= tensionAnimeObj.GetComponent<Animator>();
			if(anime != null)
			{
				anime.SetInteger("AnimeNum",set_tensionnum);
			}

		}
	}

	// 怪我アイコンの表示
	public	void DispKegaIcon(bool flg)
	{
		if(kegaIconObj != null)
		{
			kegaIconObj.SetActive(flg);
		}

		// The condition animation is hidden while the injury icon is shown and visible otherwise.
		// It always stays hidden once SetTensionUse(false) has been called.
		if(tensionAnimeObj != null)
		{
			if(m_TensionUseFlg == true)
			{
				if(flg == true)
				{
					tensionAnimeObj.SetActive(false);
				}else
				{
					tensionAnimeObj.SetActive(true);
				}
			}
			else
			{
					tensionAnimeObj.SetActive(false);
			}
		}
	}
	// アイテム効果発生中アイコンの表示
	public	void DispItemEffectIcon(bool flg)
	{
		if(itemEffectIconObj != null)
		{
			itemEffectIconObj.SetActive(flg);
		}
	}

	// 調子アイコン表示をやめる
	public void SetTensionUse(bool flg)
	{
		// Stored so that later DispKegaIcon calls also respect it.
		m_TensionUseFlg	= flg;
		if(tensionAnimeObj != null)
		{
			tensionAnimeObj.SetActive(flg);
		}
	}

	//-------------------------------------------------------
	// ステータスを表示する
	public void	OnOpenPlayerStatusBoard()
	{
		if(m_MemberChange)
		{
		}
	}
	//-------------------------------------------------------
	// 選ばれた時間に知らせる
	public void	OnSelect()
	{
		// Toggles the selection. Deselecting reports null with the id, and selecting reports this
		// plate. Both paths read charPara.id, so a record must be set.
		if(m_SelectFlg == true)
		{	// 選択登録解除
			m_SelectFlg = false;
			SelectIconObj.SetActive(false);

			if(m_MemberChange != null)
			{
				m_MemberChange.OnDataSelect(null,charPara.id);
			}
		}
		else
		{	// 選択登録する
			m_SelectFlg = true;
			SelectIconObj.SetActive(true);
			if(m_MemberChange != null)
			{
				m_MemberChange.OnDataSelect(this,charPara.id);
			}
		}
	}

	// 非選択にする
	public void	UnSelect()
	{
		// Clears the mark without notifying m_MemberChange.
		if(m_SelectFlg == true)
		{	// 選択登録解除
			m_SelectFlg = false;
			SelectIconObj.SetActive(false);
		}
	}

	public void	ChangeFaceBaseImage(Sprite sprbase, Sprite sprrarity)
	{
		// Each sprite is applied only when non-null, so one image can change alone. face must be
		// assigned.
		if(sprbase != null)
		{
			face.ChangeBaseImg(sprbase);
		}
		if(sprrarity != null)
		{
			face.ChangeRarityImg(sprrarity);
		}
	}
}
