/*
 * Holds the two sides of the versus cut-in, pitcher and batter, in paired two-slot arrays.
 * SetVsData fills the arrays from the inning count and the global team data. SetVsCutIn must come
 * after it: it copies the arrays into plate sprites, name texts, number icons and cut-in name
 * meshes, then tints the batter plate by position.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 対戦カットイン表示データ
/// </summary>
public class cVsData : MonoBehaviour 
{
	[SerializeField]
	private Image[] m_VSPlate = null;
	[SerializeField]
	private Text[] m_VSName = null;
	[SerializeField]
	private Image[] m_VSIcon = null;

	[SerializeField]
	private TextMesh[] m_CutinName = null;

	[SerializeField]
	private GameObject m_CutinBatterPlate = null;

	/// <summary>
	/// Slot order follows the player's side: slot 0 holds the player's own role (batter or pitcher)
	/// and slot 1 the opponent's.
	/// </summary>
	private int[] m_Position = new int[2];
	private string[] m_Name = new string[2];
	private int[] m_Number = new int[2];
	/// <summary>
	/// Unlike the other arrays, this one holds the pitcher in slot 0 and the batter in slot 1 in
	/// both branches.
	/// </summary>
	private string[] m_NameVSEffect = new string[2];
	
	//------------------------------
	// 初期化
	//------------------------------
	void Start () 
	{
	}

	//------------------------------
	// 主処理
	//------------------------------
	void Update () 
	{
	}


	//----------------------
	// 守備位置をセットする
	//----------------------
	public void SetVsData( cBaseBallMain.Count _count, int _player )
	{
        //チーム情報の 0 番は常に先攻チーム
        if (_count.ining % 2 == cGlobalData.playerteam)//バッターでのカットイン演出
        {//バッターでのカットイン演出

            //チーム情報の 0 番は常に先攻チーム
            cCharactorData.Parameta ptData = cGlobalData.gameTeamData[1].SearchPicher();

			// Odd innings take botbatter and even ones topbatter. For example, inning 3 gives 3 %
			// 2 = 1, so botbatter is used.
			int attackOrder = (_count.ining % 2 != 0) ? _count.botbatter : _count.topbatter;
			//チーム情報の 0 番は常に先攻チーム
			cCharactorData.Parameta atData = cGlobalData.gameTeamData[0].GetOrderMember(attackOrder);

			m_Position[0] = atData.mainposition;		//配列1つ目にバッターのポジション
			m_Position[1] = ptData.mainposition;		//配列2つ目にピッチャーのポジション

			m_Name[0] = atData.GetFamilyName();					//配列1つ目にバッターの名前
			m_Name[1] = ptData.GetFamilyName();					//配列2つ目にピッチャーの名前

			m_Number[0] = attackOrder;	//配列1つ目にバッターの打順
			// -1 is passed to GetNumberIconSprite for the pitcher, who has no batting order.
			m_Number[1] = -1;							//配列2つ目のピッチャーは番号なし

			m_NameVSEffect[0] = ptData.GetFamilyName();
			m_NameVSEffect[1] = atData.GetFamilyName();
		}
		else//ピッチャーでのカットイン演出
		{
			//チーム情報の 0 番は常に先攻チーム
			cCharactorData.Parameta ptData = cGlobalData.gameTeamData[0].SearchPicher();
			
			//---
			int attackOrder = (_count.ining % 2 != 0) ? _count.botbatter : _count.topbatter;
			//チーム情報の 1 番は常に後攻チーム
			cCharactorData.Parameta atData = cGlobalData.gameTeamData[1].GetOrderMember(attackOrder);
			
			m_Position[0] = ptData.mainposition;		//配列1つ目にピッチャーポジションセット
			m_Position[1] = atData.mainposition;		//配列2つ目に打者のポジションセット

			m_Name[0] = ptData.GetFamilyName();					//配列1つ目にピッチャーの名前
			m_Name[1] = atData.GetFamilyName();					//配列2つ目に打者の名前

			m_Number[0] = -1;							//配列1つ目のピッチャーは番号なし
			m_Number[1] = attackOrder;		//配列2つ目に打者の打順

			m_NameVSEffect[0] = ptData.GetFamilyName();		//ピッチャーの名前取得
			m_NameVSEffect[1] = atData.GetFamilyName();		//選手の名前取得
		}
	}
	public void SetVsCutIn( cOrderData _orderdata, cBaseBallMain.Count _count, int _player )
	{
			m_VSPlate[0].sprite	= _orderdata.GetNamePlateSprite_Order( m_Position[0] );//ポジションセンター
			m_VSPlate[1].sprite	= _orderdata.GetNamePlateSprite_Order( m_Position[1] );//ポジションサブ

			m_VSName[0].text = m_Name[0];//名前テキスト
			m_VSName[1].text = m_Name[1];

			m_VSIcon[0].sprite	= _orderdata.GetNumberIconSprite( m_Number[0] );//番号アイコン
			m_VSIcon[1].sprite	= _orderdata.GetNumberIconSprite( m_Number[1] );

			m_CutinName[0].text = m_NameVSEffect[0];
			m_CutinName[1].text = m_NameVSEffect[1];

		//カットインの名前の色
		SetCutinPlateColor( _count, _player );
	}

	//------------------------
	//cutinの名前の色控え処理
	public void SetCutinPlateColor( cBaseBallMain.Count _count, int _player )
	{
		// Mode 3, green, is the fallback for any position outside 1 to 6.
		int mode = 3;
		Color col = Color.white;
		// Renderer.material gives this renderer its own material instance, so the tint does not
		// change the shared asset.
		Material mat = m_CutinBatterPlate.GetComponent<MeshRenderer>().material;
		int num = m_Position[0];
		// num is slot 0's position, or slot 1's when inning parity differs from _player. With
		// _player 0 and inning 3, 1 ≠ 0, so slot 1 is used.
		if (_count.ining % 2 != _player) {
			num = m_Position[1];
		}

		//1ならオレンジ
		if (num == 1) {
			mode = 0;
		}else//2なら紫
		if (num == 2) {
			mode = 1;
		}else//3-6なら黄色
		if (num >= 3 && num <= 6) {
			mode = 2;
		}

		// Example: position 4 falls in the range 3 to 6, so it gets mode 2, yellow (0.93, 0.84,
		// 0.17).
		switch (mode) {
		case 0:
			col = new Color(1.0f, 0.53f, 0.23f);
			break;
		case 1:
			col = new Color(0.52f, 0.18f, 0.70f);
			break;
		case 2:
			col = new Color(0.93f, 0.84f, 0.17f);
			break;
		case 3:
			col = new Color(0.176f, 0.957f, 0.47f);
			break;
		}
		mat.SetColor ("_Color", col);
	}
}
