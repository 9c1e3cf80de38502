/*
 * Holds in-memory data for a training card: a block of six status values, level and point pairs
 * for six attributes, and a card record that owns one of each. The cCardData constructor calls its
 * virtual Init, which resets every field to defaults and creates new status and experience
 * objects, so a new card is usable without further setup. cPlayerCardData adds position, hand and
 * year fields on top of that, and ManagerCardData adds nothing to the base defaults.
 */
using UnityEngine;

public class cTrainingStatus
{
	//////////////////////////////////////////////////////////////
	// cardデータステータスクラス
	/////////////////////////////////////////////////////////////
	public class cCardDataStatus
	{	
		/// <summary>
		/// A new instance holds zeros in every property until init() runs; only init() sets each
		/// statusN to 1000.
		/// </summary>
		public int type {get;set;}
		public int status1 {get;set;}
		public int status2 {get;set;}
		public int status3 {get;set;}
		public int status4 {get;set;}
		public int status5 {get;set;}
		public int status6 {get;set;}
		
		public void init()
		{
			type = 0;
			status1 = 1000;
			status2 = 1000;
			status3 = 1000;
			status4 = 1000;
			status5 = 1000;
			status6 = 1000;
		}
	}

	//////////////////////////////////////////////////////////////
	// cExpParamクラス
	/////////////////////////////////////////////////////////////
	public class cExpParam
	{
		/// <summary>
		/// Each attribute is a level and points pair; init() starts every level at 1 and every
		/// point total at 0.
		/// </summary>
		public int p_kyuiLv{get;set;}
		public int p_kyui{get;set;}
		public int p_henkaLv{get;set;}
		public int p_henka{get;set;}
		public int p_staminaLv{get;set;}
		public int p_stamina{get;set;}
		public int b_koudaLv{get;set;}
		public int b_kouda{get;set;}
		public int b_choudaLv{get;set;}
		public int b_chouda{get;set;}
		public int b_shusouLv{get;set;}
		public int b_shusou{get;set;}

		public void init()
		{
			p_kyuiLv = 1;
			p_kyui = 0;
			p_henkaLv = 1;
			p_henka = 0;
			p_staminaLv = 1;
			p_stamina = 0;
			b_koudaLv = 1;
			b_kouda = 0;
			b_choudaLv = 1;
			b_chouda = 0;
			b_shusouLv = 1;
			b_shusou = 0;
		}
	}

	//////////////////////////////////////////////////////////////
	// cardデータクラス
	/////////////////////////////////////////////////////////////
	public class cCardData
	{
		public int id;
		public int cardId;
		public int rare;

		private string name;
		private string image;
		private int skillId;
		private int skillLevel;
		private string skillName;
		private string skillMsg;
		private int specialId;
		private int specialLevel;
		private string specialName;
		private string specialMsg;
		private int trainingType;
		private int tairyokuPoint;
		private int tension;
		
		/// <summary>
		/// Init replaces these with new instances, so references obtained earlier from GetStatus or
		/// GetExp no longer belong to the card after a reset.
		/// </summary>
		private cCardDataStatus status;
		private cExpParam expparam;
		
		public cCardData()
		{
			Init();
		}

		/// <summary>
		/// The constructor calls this, and because C# dispatches a virtual call made in a base
		/// constructor to the derived override, subclasses reset their own fields here too.
		/// </summary>
		public virtual void Init()
		{
			id = 1;
			cardId = 0;
			rare = 1;
			name = "鈴木 凛燐";
			image = "card_0001";
			skillId = 0;
			skillLevel = 1;
			skillName = "スキルすきる";
			skillMsg = "このキャラのスキルです";
			specialId = 0;
			specialLevel = 1;
			specialName = "スキルすきる";
			specialMsg = "このキャラのスキルです";
			trainingType = 0;
			tairyokuPoint = 100;
			tension = 4;
			status = new cCardDataStatus();
			status.init();
			expparam = new cExpParam();
			expparam.init();
		}
		
		/// <summary>
		/// Returns the live object, not a copy, so changes made through it alter this card.
		/// </summary>
		public virtual cCardDataStatus GetStatus()
		{
			return status;
		}
		
		public virtual cExpParam GetExp()
		{
			return expparam;
		}
		
		/// <summary>
		/// Stores the passed reference itself, so the caller and the card share one object; passing
		/// null makes GetStatus return null.
		/// </summary>
		public virtual void SetStatus(cCardDataStatus status_data)
		{
			status = status_data;
		}

		/*
		 * 体力の設定
		 */
		public virtual void SetTairyoku(int set_tairyoku)
		{
			tairyokuPoint = set_tairyoku;
		}
		
		/*
		 * 体力を取得
		 */
		public virtual int GetTairyoku()
		{
			return tairyokuPoint;
		}
		
		/*
		 * 名前の設定
		 */
		public virtual void SetName(string name_text)
		{
			name = name_text;
		}
		
		/*
		 * 名前を取得
		 */
		public virtual string GetName()
		{
			return name;
		}
		
		/*
		 * トレーニングの設定
		 */
		public virtual void SetTrainingType(int traning_type)
		{
			trainingType = traning_type;
		}
		
		/*
		 * トレーニングタイプを取得
		 */
		public virtual int GetTrainingType()
		{
			return trainingType;
		}
		
		/*
		 * レアリティ設定
		 */
		public virtual void SetRare(int set_rare)
		{
			rare = set_rare;
		}
		
		/*
		 * レアリティ取得
		 */
		public virtual int GetRare()
		{
			return rare;
		}
		
		/*
		 * テンション設定
		 */
		public virtual void SetTension(int set_tension)
		{
			tension = set_tension;
		}
		
		/*
		 * テンション取得
		 */
		public virtual int GetTension()
		{
			return tension;
		}
	}

	//////////////////////////////////////////////////////////////
	// カードデータプレイヤークラス
	/////////////////////////////////////////////////////////////
	public class cPlayerCardData : cCardData
	{
		private int position;
		private int pHand;
		private int bHand;
		private int gakunen;
		
		/// <summary>
		/// The base constructor's Init call already reaches the override below, so these fields
		/// hold their defaults before this body starts.
		/// </summary>
		public cPlayerCardData() : base()
		{
			Init(); 
			position = 0;
			pHand = 0;
			bHand = 0;
			gakunen = 1;
		}
		
		public override void Init()
		{
			base.Init();
			position = 0;
			pHand = 0;
			bHand = 0;
			gakunen = 1;
		}
		
		/// <summary>
		/// These overrides only forward to the base, so name handling matches cCardData.
		/// </summary>
		public override void SetName(string name)
		{
			base.SetName(name);
		}
		
		public override string GetName()
		{
			return base.GetName();
		}
		
		public void SetPosition(int posi)
		{
			position = posi;
		}
		
		public int GetPosition()
		{
			return position;
		}
		
		/// <summary>
		/// Writes the public id field inherited from cCardData, the same field Init sets to 1.
		/// </summary>
		public void SetId(int set_id)
		{
			id = set_id;
		}
		
		public int GetId()
		{
			return id;
		}
		
		/// <summary>
		/// Values outside 1 to 3 fall back to 1 rather than to the nearest bound: 0 or 4 becomes 1,
		/// while 3 is kept.
		/// </summary>
		public void SetGakunen(int set_gakunen)
		{
			//1〜3年生まで
			if (set_gakunen <= 0 || set_gakunen > 3) {
				set_gakunen = 1;
			}
			gakunen = set_gakunen;
		}

		public int GetGakunen()
		{
			return gakunen;
		}
	}

	//////////////////////////////////////////////////////////////
	// カードデータマネージャークラス
	/////////////////////////////////////////////////////////////
	public class ManagerCardData : cCardData
	{
		/// <summary>
		/// Adds no state, so construction and Init give the same defaults as a plain cCardData.
		/// </summary>
		public ManagerCardData() : base()
		{
			Init();
		}
		
		public override void Init()
		{
			base.Init();
		}
	}
}
