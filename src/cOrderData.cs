/*
 * Drives the batting-order screen for two teams, the first-batting (Senkou) and second-batting
 * (Koukou) sides, each with nine rows holding a name text, a name-plate sprite and a position
 * icon. SetOrderData fills the rows from team data, and the sprite getters turn position numbers
 * into array slots. ObjectMoveStart stores a row's new contents in its cChangeNamePlate entry.
 * Update then calls ObjectMove each frame, which slides the row outward, swaps in the stored
 * contents at the far point, slides it back, and returns the next phase to store. SetParameta
 * fills the UI reference arrays from the child hierarchy of m_Senkou and m_Koukou.
 */
using UnityEngine;
using UnityEngine.UI;
/********************************************
* オーダー画面の選手データ　出力クラス
********************************************/
public class cOrderData : MonoBehaviour {
	/// <summary>
	/// Pending state for one row: the current animation phase, plus the name and the two position
	/// numbers to show once the row reaches its far point.
	/// </summary>
	public class cChangeNamePlate
	{
		public int move;
		public string name;
		public int mainposition;
		public int nowposition;
		public cChangeNamePlate()
		{
			// Starting at MOVE_END keeps Update from moving the row until ObjectMoveStart is
			// called for it.
			move = MOVE_END;
			name = string.Empty;
			mainposition = 0;
			nowposition = 0;
		}

	}

	/// <summary>
	/// Animation phases stored in cChangeNamePlate.move: MOVE_OUT slides away, MOVE_IN slides back,
	/// MOVE_END means idle.
	/// </summary>
	public static int MOVE_OUT = 0;
	public static int MOVE_IN = 1;
	public static int MOVE_END = 2;
	/// <summary>
	/// Distance added to localPosition.x per frame. Starting from 0, the Senkou slide-out reaches
	/// 420 after seven frames, and the eighth frame overshoots to 480, which is clamped to 420. The
	/// slide-in then takes seven frames, 420 down to 0.
	/// </summary>
	private readonly float MOVE_SPEED = 60;

	/// <summary>
	/// The int value is not read in this class; the field carries the inspector attribute naming
	/// SetParameta.
	/// </summary>
	[ButtonAttribute("SetParameta", "パラメータ設定")]
	[SerializeField]private int SettingButton;
	//詳細ページのパラメータ
	[SerializeField] private GameObject m_Senkou;
	[SerializeField] private GameObject m_Koukou;
	
	//カーソル
	[Header("打者カーソル番号:先攻")]
	[SerializeField] private GameObject[] m_SenkouCursor;
	[SerializeField][Header("打者カーソル番号:後攻")] private GameObject[] m_KoukouCursor;
	[Header("打者カーソルバー:先攻")]
	[SerializeField] private GameObject[] m_SenkouCursorBar;//だんだん大きくなるバー
	[SerializeField][Header("打者カーソルバー:後攻")] private GameObject[] m_KoukouCursorBar;

	//オーダーの選手データ
	[Header("オーダー選手オブジェクト:先攻")]
	[SerializeField] private GameObject[] m_SenkouObj;
	[SerializeField][Header("オーダー選手オブジェクト:後攻")] private GameObject[] m_KoukouObj;

	//オーダーの名前
	[Header("チームの名前")]
	[SerializeField] private Text[] m_OrderTeamName;

	//オーダーの名前
	[Header("オーダーの名前:先攻")]
	[SerializeField] private Text[] m_SenkouName;
	[SerializeField][Header("オーダーの名前:後攻")] private Text[] m_KoukouName;

	//ポジションに応じたネームプレート
	[Header("オーダーのネームプレート:先攻")]
	[SerializeField] private Image[] m_SenkouNamePlate;
	[SerializeField][Header("オーダーのネームプレート:後攻")] private Image[] m_KoukouNamePlate;

	//ポジションのアイコン
	[Header("オーダーのポジション:先攻")]
	[SerializeField] private Image[] m_SenkouPosition;
	[SerializeField][Header("オーダーのポジション:後攻")] private Image[] m_KoukouPosition;

	//ネームプレートのスプライト
	[Header("差し替え用ネームプレート画像")]
	[SerializeField] private Sprite[] m_NamePlateSprite;
	//ポジションアイコンのスプライト
	[Header("差し替え用ポジション画像")]
	[SerializeField] private Sprite[] m_PotisionSprite;
	//ネームプレートのスプライト(オーダー入れ替え用)
	[SerializeField][Header("差し替え用ネームプレート画像(オーダー入れ替えで使用)")]
	private Sprite[] m_NamePlateOrderSprite;

	//打順の数字スプライト
	[Header("差し替え用打順アイコン画像")]
	[SerializeField] private Sprite[] m_NumberIconSprite;
	
	//移動中のオブジェクトを格納する配列
	cChangeNamePlate[] m_SenkouObjMove = new cChangeNamePlate[9];
	/// <summary>
	/// One entry per batting-order row. Index i matches index i of m_SenkouObj or m_KoukouObj.
	/// </summary>
	cChangeNamePlate[] m_KoukouObjMove = new cChangeNamePlate[9];

	
	void Awake()
	{
		Init();
	}

	/// <summary>
	/// Allocates any missing arrays or entries and resets every entry to MOVE_END. This cancels
	/// running slides but does not restore localPosition, so a row stopped mid-slide stays offset.
	/// </summary>
	public void Init()
	{
		
		if (m_SenkouObjMove == null)
		{
			m_SenkouObjMove = new cChangeNamePlate[9];
		}
		if (m_KoukouObjMove == null)
		{
			m_KoukouObjMove = new cChangeNamePlate[9];
		}
		if (m_SenkouObjMove != null)
		{
			for(int i = 0; i < m_SenkouObjMove.Length; i++)
			{
				if(m_SenkouObjMove[i] == null)
				{
					m_SenkouObjMove[i] = new cChangeNamePlate();
				}
				m_SenkouObjMove[i].move = MOVE_END;
			}
		}
		if (m_KoukouObjMove != null)
		{
			for (int i = 0; i < m_KoukouObjMove.Length; i++) 
			{ 
				if (m_KoukouObjMove[i] == null)
				{
					m_KoukouObjMove[i] = new cChangeNamePlate();
				}
				m_KoukouObjMove[i].move = MOVE_END;
			}
		}
	}    
	public void Update()
	{
		//早送りのときはスキップ
		if (cSystem.SceneCtrl.GetFrameRate() == Library.Common.telvarenDefine.HI_SPEED_FPS) return;
		if (m_SenkouObj != null && m_SenkouObjMove != null)
		{
			//動作中の時、動かす
			for (int i = 0; i < m_SenkouObjMove.Length; i++)
			{	
				// Entries must be non-null, which Awake's Init ensures. m_SenkouObj needs at least
				// as many elements as this nine-slot array.
				if (m_SenkouObjMove[i].move != MOVE_END)
				{
					m_SenkouObjMove[i].move = this.ObjectMove(m_SenkouObj[i], m_SenkouObjMove[i].move, 0, i);
				}
			}
		}
		if (m_KoukouObj != null && m_KoukouObjMove != null)
		{
			//動作中の時、動かす
			for (int i = 0; i < m_KoukouObjMove.Length; i++)
			{
				if (m_KoukouObjMove[i].move != MOVE_END)
				{
					m_KoukouObjMove[i].move = ObjectMove(m_KoukouObj[i], m_KoukouObjMove[i].move, 1, i);
				}
			}
		}
	}

	/// <summary>
	/// no is the row index. select 0 picks Senkou and any other value picks Koukou. plateno picks
	/// the name plate and position picks the icon. A request for a row that is still moving is
	/// dropped, not queued.
	/// </summary>
	public void ObjectMoveStart(int no,int select ,string name, int plateno,int position)
	{
		//選択したオーダーの動かしたオブジェクトを格納
		//移動中の時も実行するとバグるので、終わった時(MOVE_END)に実行する

		if (select == 0)
		{
			if (m_SenkouObjMove != null)
			{
				if (m_SenkouObjMove[no].move == MOVE_END)
				{
					m_SenkouObjMove[no].move = MOVE_OUT;
					m_SenkouObjMove[no].name = name;
					m_SenkouObjMove[no].mainposition = plateno;
					m_SenkouObjMove[no].nowposition = position;
				}
			}
		}else
		{
			if (m_KoukouObjMove != null)
			{
				if (m_KoukouObjMove[no].move == MOVE_END)
				{
					m_KoukouObjMove[no].move = MOVE_OUT;
					m_KoukouObjMove[no].name = name;
					m_KoukouObjMove[no].mainposition = plateno;
					m_KoukouObjMove[no].nowposition = position;
				}
			}
		}

	}

    /// <summary>
    /// Advances one row by one frame and returns the phase the caller must store. Senkou rows move
    /// toward +420 and Koukou rows toward -420. Text and sprites are replaced at the clamp, between
    /// the out and in phases.
    /// </summary>
    public int ObjectMove(GameObject obj, int move, int select, int no)
    {
        int state = move;
        Vector3 pos = obj.transform.localPosition;
        //ゲームオブジェクトを左右に動かす
        if (select == 0)
        {
            if (move == MOVE_OUT)
            {
                //右に移動させる
                pos.x += MOVE_SPEED;
                // Uses strict > so the row only turns around after passing 420. An exact 420 waits
                // one more frame.
                if (pos.x > 420)
                {
                    pos.x = 420;
                    state = MOVE_IN;
                    //テキストの内容を変更
                    this.m_SenkouName[no].text = this.m_SenkouObjMove[no].name;
                    this.m_SenkouNamePlate[no].sprite = GetNamePlateSprite(m_SenkouObjMove[no].mainposition);
                    this.m_SenkouPosition[no].sprite = GetPositionSprite(m_SenkouObjMove[no].nowposition);
                }
                obj.transform.localPosition = pos;
            }
            else if (move == MOVE_IN)
            {
                pos.x -= MOVE_SPEED;
                // Clamping to 0 lets the row rest exactly at its home position, even if a step
                // would overshoot.
                if (pos.x <= 0)
                {
                    pos.x = 0;
                    state = MOVE_END;
                }
                obj.transform.localPosition = pos;
            }
        }
        else
        {
            if (move == MOVE_OUT)
            {
                pos.x -= MOVE_SPEED;
                // Mirror of the Senkou case: the row moves left and turns around only after
                // passing -420.
                if (pos.x < -420)
                {
                    pos.x = -420;
                    state = MOVE_IN;
                    this.m_KoukouName[no].text = this.m_KoukouObjMove[no].name;
                    this.m_KoukouNamePlate[no].sprite = GetNamePlateSprite(m_KoukouObjMove[no].mainposition);
                    this.m_KoukouPosition[no].sprite = GetPositionSprite(m_KoukouObjMove[no].nowposition);
                }
                obj.transform.localPosition = pos;
            }
            else if (move == MOVE_IN)
            {
                pos.x += MOVE_SPEED;
                // Ends the Koukou slide-in at exactly 0.
                if (pos.x >= 0)
                {
                    pos.x = 0;
                    state = MOVE_END;
                }
                obj.transform.localPosition = pos;
            }
        }
        return state;
    }
    //オーダーデータをセット
    public void SetOrderData(cTeamData _team, int _select)
    {
		// For each display row no, searches the order for the entry whose battingorder equals no.
		// For example, row 0 gets the entry with battingorder 0. A row with no matching entry
		// keeps its previous contents.
		if (_select == 0)
		{
			for (int no = 0; no < m_SenkouName.Length; no++)
			{
				//オーダー順に選手データ出力
				for (int i = 0; i < _team.order.Length; i++)
				{
					if (_team.order[i].battingorder == no)
					{
						cCharactorData.Parameta mem = _team.GetOrderMember(i);
						m_SenkouName[no].text = mem.GetFamilyName();
						// The plate comes from the member's own mainposition, while the icon comes
						// from the order entry's mainposition, so the two can disagree.
						m_SenkouNamePlate[no].sprite = GetNamePlateSprite(mem.mainposition);
						m_SenkouPosition[no].sprite = GetPositionSprite(_team.order[i].mainposition);
						break;
					}
				} 
			}
		}else
		{
			// Koukou copy of the loop above; rows are bounded by m_KoukouName.Length.
			for (int no = 0; no < m_KoukouName.Length; no++)
			{
				//オーダー順に選手データ出力
				for (int i = 0; i < _team.order.Length; i++)
				{
					if (_team.order[i].battingorder == no)
					{
						cCharactorData.Parameta mem = _team.GetOrderMember(i);
						m_KoukouName[no].text = mem.GetFamilyName();
						m_KoukouNamePlate[no].sprite = GetNamePlateSprite(mem.mainposition);
						m_KoukouPosition[no].sprite = GetPositionSprite(_team.order[i].mainposition);
						break;
					}
				} 
			}
		}

    }
   
    //ポジション番号によって入れるスプライトを変更
    public Sprite GetNamePlateSprite(int _position)
    {
		// Four plates: pitcher, catcher, the cfFirst..cfShortStop range, and slot 3 for any other
		// value. The range test assumes those enum values are contiguous.
		if (_position == (int)cOtherDefine.nxPosition.cfPitcher)
        {
            return m_NamePlateSprite[0];
        }
		else if (_position == (int)cOtherDefine.nxPosition.cfCatcher)
        {
            return m_NamePlateSprite[1];
        }
		else if (_position >= (int)cOtherDefine.nxPosition.cfFirst && _position <= (int)cOtherDefine.nxPosition.cfShortStop)
        {
            return m_NamePlateSprite[2];
        }
        else
        {
            return m_NamePlateSprite[3];
        }

    }
    //ポジションスプライトを変更
    public Sprite GetPositionSprite(int _position)
    {
		// Slots 0-5 follow pitcher through shortstop, and cfLeft and cfCenter use slots 7 and 8.
		// Every other value, including out-of-range ones, falls back to slot 6, so the array needs
		// nine sprites.
		if (_position == (int)cOtherDefine.nxPosition.cfPitcher)
        {
            return m_PotisionSprite[0];
        }
		else if (_position == (int)cOtherDefine.nxPosition.cfCatcher)
        {
            return m_PotisionSprite[1];
        }
		else if (_position == (int)cOtherDefine.nxPosition.cfFirst)
        {
            return m_PotisionSprite[2];
        }
		else if (_position == (int)cOtherDefine.nxPosition.cfSecond)
        {
            return m_PotisionSprite[3];
        }
		else if (_position == (int)cOtherDefine.nxPosition.cfThird)
        {
            return m_PotisionSprite[4];
        }
		else if (_position == (int)cOtherDefine.nxPosition.cfShortStop)
        {
            return m_PotisionSprite[5];
        }
		else if (_position == (int)cOtherDefine.nxPosition.cfLeft)
        {
            return m_PotisionSprite[7];
        }
		else if (_position == (int)cOtherDefine.nxPosition.cfCenter)
        {
            return m_PotisionSprite[8];
        }
        else
        {
            return m_PotisionSprite[6];
        }

    }
    //右指向ネームプレート画像取得
    public Sprite GetNamePlateSprite_Order(int _position)
    {
		// Same four-way mapping as GetNamePlateSprite, but it reads m_NamePlateOrderSprite.
		if (_position == (int)cOtherDefine.nxPosition.cfPitcher)
        {
            return m_NamePlateOrderSprite[0];
        }
		else if (_position == (int)cOtherDefine.nxPosition.cfCatcher)
        {
            return m_NamePlateOrderSprite[1];
        }
		else if (_position >= (int)cOtherDefine.nxPosition.cfFirst && _position <= (int)cOtherDefine.nxPosition.cfShortStop)
        {
            return m_NamePlateOrderSprite[2];
        }
        else
        {
            return m_NamePlateOrderSprite[3];
        }
    }
    //数字アイコンの集合
    public Sprite GetNumberIconSprite(int _number)
    {
        // A negative number selects slot 10, so the array needs at least eleven sprites.
        // Non-negative numbers index directly with no upper check.
        if (_number < 0)
        {
            return m_NumberIconSprite[10];
        }
        return m_NumberIconSprite[_number];
    }

    //チームの名前をセット
    public void SetTeamName(string team1, string team2)
    {
        // Index 0 receives team1 and index 1 receives team2, so m_OrderTeamName needs two Text
        // entries.
        m_OrderTeamName[0].text = team1;
        m_OrderTeamName[1].text = team2;
    }

	/// <summary>
	/// Hides cursors and bars: mode 0 does Senkou only, mode 1 does Koukou only, and any other
	/// value does both sides.
	/// </summary>
	public void InitOrderCursor(int mode)
	{
		// mode →  0：先行のみ
		//      →  1：後攻のみ
		//      →その他：先攻，後攻共通
		if (mode == 0)
		{
			for(int i=0; i<m_SenkouCursor.Length; i++)
			{
				m_SenkouCursor[i].SetActive(false);
				m_SenkouCursorBar[i].SetActive(false);
			}
		}
		else if (mode == 1)
		{
			for(int i=0; i<m_KoukouCursor.Length; i++)
			{
				m_KoukouCursor[i].SetActive(false);
				m_KoukouCursorBar[i].SetActive(false);
			}
		}
		else
		{
			// The loop bound is m_SenkouCursor.Length for all four arrays, so the Koukou arrays
			// must be at least that long.
			for(int i=0; i<m_SenkouCursor.Length; i++)
			{
				m_SenkouCursor[i].SetActive(false);
				m_KoukouCursor[i].SetActive(false);
				m_SenkouCursorBar[i].SetActive(false);
				m_KoukouCursorBar[i].SetActive(false);
			}
		}
	}

	//オーダーカーソルの設定
	public void SetOrderCursor(int sen, int kou, int omote)
	{
		// sen  ：カーソルセットの先行番号
		// kou  ：カーソルセットの後攻番号
		// omote：表示するカーソルポインタ

		// 打撃オーダーのカーソルをラベル通り設定
		// 番号は打順の番号で指定

		this.InitOrderCursor(-1);
		// Clearing with -1 first leaves exactly one cursor per side. sen and kou are batting-order
		// row indices.
		m_SenkouCursor[sen].SetActive(true);
		m_KoukouCursor[kou].SetActive(true);

		// Only one bar is shown: the Senkou bar when omote is 0, otherwise the Koukou bar.
		if (omote == 0) m_SenkouCursorBar[sen].SetActive(true);
		else m_KoukouCursorBar[kou].SetActive(true);
	}

	
    /// <summary>
    /// Each of the first nine children of m_Senkou and m_Koukou must have these children in order:
    /// 0 is the plate Image, 1 is the icon Image, 2 is the name Text, and 3 is the cursor, whose
    /// first child is the bar. The method writes into the existing arrays, so each must already
    /// have nine slots.
    /// </summary>
    public void SetParameta()
    {
        for (int i = 0; i < 9; i++)
        {
            //打者のネームプレート
            this.m_SenkouNamePlate[i] = m_Senkou.transform.GetChild(i).transform.GetChild(0).GetComponent<Image>();
            this.m_KoukouNamePlate[i] = m_Koukou.transform.GetChild(i).transform.GetChild(0).GetComponent<Image>();

            //ポジションのアイコン
            this.m_SenkouPosition[i] = m_Senkou.transform.GetChild(i).transform.GetChild(1).GetComponent<Image>();
            this.m_KoukouPosition[i] = m_Koukou.transform.GetChild(i).transform.GetChild(1).GetComponent<Image>();

            //打者の名前
            this.m_SenkouName[i] = m_Senkou.transform.GetChild(i).transform.GetChild(2).GetComponent<Text>();
            this.m_KoukouName[i] = m_Koukou.transform.GetChild(i).transform.GetChild(2).GetComponent<Text>();

            //カーソル位置の参照
            this.m_SenkouCursor[i] = m_Senkou.transform.GetChild(i).transform.GetChild(3).gameObject;
            this.m_KoukouCursor[i] = m_Koukou.transform.GetChild(i).transform.GetChild(3).gameObject;

            //バー部分の参照
            this.m_SenkouCursorBar[i] = m_SenkouCursor[i].transform.GetChild(0).gameObject;
            this.m_KoukouCursorBar[i] = m_KoukouCursor[i].transform.GetChild(0).gameObject;
        }
    }
}
