using UnityEngine;
using System.Collections.Generic;
using Library.Common;
using Library.DesignPattern;

/// <summary>
/// Special-move settings asset: one cInfo per move, holding its colour and level-based success
/// ranges.
/// </summary>
public class cFinisherSetting : ScriptableObject
{
	/// <summary>
	/// 必殺の列挙型
	/// </summary>
	public enum eType {
		FireBlitz,	// ファイアブリッツ
		BlueImpact,	// ブルーインパクト
		Rabbit,		// 白ウサギ
		DataID,		// ID野球
		SilentSwing,//サイレントスイング
		PiInfinity,	//円周率∞
		BLImpact,	//B・Lインパクト
		BurningPro, //燃えろプロ魂
		IainukiSwing,	//居合斬りスイング
		GorgeousBall,	//絢爛舞踏
		RengokuSenkyu, //煉獄閃球
		FourThousand,	//イチマンヨンセン
		WildFang,	//ワイルドファング
		KaiserBeam,	//カイザービーム
		FSS,		//フルスイングスマッシャー
	}

	/// <summary>
	/// 属性の列挙型
	/// </summary>
	public enum eAttribute {
		Red,	// あか
		Blue,	// あお
		Green,	// みどり
	}

    public enum ePlayer
    {
        Pitcher,    //ピッチャー
        Batter,     //バッター
    }

	/// <summary>
	///  1つの情報
	/// </summary>
	[System.Serializable]
	public class cInfo {
		[SerializeField]int m_id;
		[SerializeField]eType m_Type;
		[SerializeField]eAttribute m_Attribute;
		/// <summary>
		/// Per-player success ranges; GetLvLot turns a level into a percentage.
		/// </summary>
		[SerializeField]cMinMax[] m_Lots;
        [SerializeField]ePlayer m_Player;

		[System.Serializable]
		public class cMinMax {
			/// <summary>
			/// Percentages from 0 to 100; min is used at level 1 and max at level 100.
			/// </summary>
			[SerializeField][Range(0, 100)]float min;
			[SerializeField][Range(0, 100)]float max;

			/// <summary>
			/// プレイヤーに応じた成功確率
			/// </summary>
			/// <returns>
			/// 成功確率(0～100)
			/// </returns>
			/// <param name='lv'>
			/// プレイヤーレベル
			/// </param>
			public float GetLvLot(int lv)
			{
				// レベル上げるたびにmin～max間で線形に上昇していく
				return ((max-min)/99f*(lv-1) + min);
			}
		}

		/// <summary>
		/// Id
		/// </summary>
		public int Id { get { return m_id; } }

		/// <summary>
		/// 必殺の種類
		/// </summary>
		public eType Type { get { return m_Type; } }

		/// <summary>
		/// 必殺の属性
		/// </summary>
		public eAttribute Attribute { get { return m_Attribute; } }

		/// <summary>
		/// 各選手の確率
		/// </summary>
		public cMinMax[] Lots { get { return m_Lots; } }

        /// <summary>
        /// 必殺の使用タイプ(投球時に使用するのか、打撃時に使用するのか)
        /// </summary>
        public ePlayer Player { get { return m_Player; } }

		/// <summary>
		/// 相手のプレイヤー属性との勝敗確認
		/// </summary>
		/// <returns>
		/// 相手の属性を負かすならばTrue
		/// </returns>
		/// <param name='enemy'>
		/// 対峙する相手のプレイヤー属性
		/// </param>
		public bool CheckAttribute(eAttribute enemy) {
			// Colour cycle: Red beats Blue, Blue beats Green, and Green beats Red. The same
			// colour, or a losing pair, gives false.
			if((m_Attribute==eAttribute.Red && enemy==eAttribute.Blue) ||
			   (m_Attribute==eAttribute.Blue && enemy==eAttribute.Green) ||
			   (m_Attribute==eAttribute.Green && enemy==eAttribute.Red))
				 return (true);
			return false;
		}
	}
	[SerializeField]
	public List<cInfo> Info;
}
