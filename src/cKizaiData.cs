/*
 * Keeps one equipment record per training effect type in a dictionary keyed by
 * eTrainingEffectType. Init seeds six placeholder records, and SetData then overwrites them in
 * place with server records. The int-keyed getters and setters cast the training type to the enum
 * and return 0, 0f or an empty string, or do nothing, when that key is absent. The static helpers
 * skip the dictionary and read master data from cSystem.DatabaseMgr by type and level.
 */
using System.Collections.Generic;
using static Library.Common.telvarenDefine;

/// <summary>
/// 機材データ.
/// </summary>
public class cKizaiData
{
	/// <summary>
	/// 機材最大数
	/// </summary>
	public static readonly int KIZAI_TYPE_MAX = 6;

	/// <summary>
	/// 大休養　最大
	/// </summary>
	public static readonly int KIZAI_TAIKYU_MAX = 24;

	/// <summary>
	/// 大休養によるデフォルトの状態へ戻る状態
	/// </summary>
	public static readonly int KIZAI_TAIKYU_BREAK = 19;

	/// <summary>
	/// 始まりのレベル
	/// </summary>
	public static readonly int KIZAI_LEVEL_START = 1;
	/// <summary>
	/// 最大のレベル
	/// </summary>
	public static readonly int KIZAI_LEVEL_MAX = 5;
	/// <summary>
	/// フィールド
	/// </summary>
	public Dictionary<eTrainingEffectType, cMachineData> machineList = new Dictionary<eTrainingEffectType, cMachineData>();

	public cKizaiData()
	{
		// Running Init here means every new instance already holds all six placeholder entries
		// before SetData is called.
		Init();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		//リスト作成
		int i = 0;
		// Clearing first lets Init run again on a populated instance without Dictionary.Add
		// throwing on duplicate keys.
		this.machineList.Clear();
		for( i = 0; i < cKizaiData.KIZAI_TYPE_MAX; i++ ){
			// The placeholder id is derived from the loop index, giving ids 1, 6, 11, 16, 21 and
			// 26 for types 0 to 5; for example, i = 3 gives 3 * 5 + 1 = 16.
			cMachineData data = new cMachineData( i * 5 + 1, i );
			this.machineList.Add((eTrainingEffectType)i, data );
		}
		
	}

	/// <summary>
	/// セット
	/// </summary>
	/// <param name="machine_data"></param>
	public void SetData( cServerConnectManager.cReceiveMachineList.cResultInfo.cMachineInfo machine_data )
	{

		if( machine_data == null )
		{
			return;
		}

		// Only keys created by Init exist, so a record whose effect_type has no entry is ignored
		// rather than added.
		if( this.machineList.ContainsKey( machine_data.effect_type ) == false ){
			return;
		}
		
		// The existing cMachineData is mutated in place, so any reference to it held elsewhere
		// sees the new values.
		this.machineList[machine_data.effect_type].machine_id = machine_data.machine_id;
		this.machineList[machine_data.effect_type].name = machine_data.name;
		this.machineList[machine_data.effect_type].description = machine_data.description;
		this.machineList[machine_data.effect_type].level = machine_data.level;
		this.machineList[machine_data.effect_type].effect_type = (int)machine_data.effect_type;
		this.machineList[machine_data.effect_type].effect_rise = machine_data.effect_rise;
		this.machineList[machine_data.effect_type].price = machine_data.price;
		this.machineList[machine_data.effect_type].resale_price = machine_data.resale_price;
		this.machineList[machine_data.effect_type].hp                                     = machine_data.hp;
		this.machineList[machine_data.effect_type].max_hp                                 = machine_data.max_hp;
		
	}

	/// <summary>
	/// Resets one type to level KIZAI_LEVEL_START (1) and durability 0; both setters silently skip
	/// an unknown type.
	/// </summary>
	public void InitKizaiLevel(int training_type)
	{
		SetKizaiLevel( training_type, cKizaiData.KIZAI_LEVEL_START );
		SetKizaiTaikyu(training_type, 0);
	}
	/// <summary>
	/// 機材IDの取得
	/// </summary>
	public int GetKizaiId(int training_type)
	{
		// Casting any int to the enum succeeds even outside its defined values, so this
		// ContainsKey check is the only guard against an unknown type.
		if (this.machineList.ContainsKey((eTrainingEffectType)training_type) == false)
		{
			return 0;
		}
		return this.machineList[(eTrainingEffectType)training_type].machine_id;
	}
	/// <summary>
	/// 機材レベルの設定
	/// </summary>
	public void SetKizaiLevel(int training_type, int set_level)
	{
		if (this.machineList.ContainsKey((eTrainingEffectType)training_type) == false)
		{
			return;
		}
		this.machineList[(eTrainingEffectType)training_type].level = set_level;
	}
	/// <summary>
	/// 機材レベルの取得
	/// </summary>
	public int GetKizaiLevel(int training_type)
	{
		if (this.machineList.ContainsKey((eTrainingEffectType)training_type) == false )
		{
			return 0;
		}
		return this.machineList[(eTrainingEffectType)training_type].level;
	}
	/// <summary>
	/// 機材体久の設定
	/// </summary>
	public void SetKizaiTaikyu(int training_type, int set_taikyu)
	{
		if (this.machineList.ContainsKey((eTrainingEffectType)training_type) == false)
		{
			return;
		}
		//ここは設定数。体久
		this.machineList[(eTrainingEffectType)training_type].hp = set_taikyu;
	}

	public void InitKizaiTaikyu(int training_type){
	}

	/// <summary>
	/// 機材の経験値補正の取得
	/// </summary>
	public float GetKizaiExpHosei(int training_type)
	{
		if (this.machineList.ContainsKey((eTrainingEffectType)training_type) == false)
		{
			return 0f;
		}
		// effect_rise is scaled by 0.01, so an effect_rise of 15 yields 0.15f.
		float hos = (float)this.machineList[(eTrainingEffectType)training_type].effect_rise * 0.01f;
		return hos;
	}
	/// <summary>
	/// 機材の体久の取得
	/// </summary>
	public int GetKizaiTaikyu(int training_type)
	{
		if (this.machineList.ContainsKey((eTrainingEffectType)training_type) == false)
		{
			return 0;
		}
		return this.machineList[(eTrainingEffectType)training_type].hp;
	}
	/// <summary>
	/// 機材名の取得
	/// </summary>
	public string GetKizaiName(int training_type)
	{
		if (this.machineList.ContainsKey((eTrainingEffectType)training_type) == false)
		{
			return string.Empty;
		}
		return this.machineList[(eTrainingEffectType)training_type].name;
	}

	/// <summary>
	/// Looks up the master record by machine id, unlike the static overload below, which looks it
	/// up by type and level; both return an empty string when the lookup yields null.
	/// </summary>
	public string GetKizaiNameMastar( int machine_id )
	{
		cServerConnectManager.cMasterMachineInfo machine = cSystem.DatabaseMgr.GetMachine( machine_id );
		if( machine != null )
		{
			return machine.name;
		}
		
		return string.Empty;
	}

	/// <summary>
	/// 機材名の取得　マスタデータ
	/// </summary>
	/// <param name="training_type"></param>
	/// <param name="kizai_level"></param>
	/// <returns></returns>
	public static string GetKizaiNameMaster( int training_type, int kizai_level )
	{
		cServerConnectManager.cMasterMachineInfo machine = cSystem.DatabaseMgr.GetMachine( training_type, kizai_level );
		if( machine != null )
		{
			return machine.name;
		}

		return string.Empty;
	}
	/// <summary>
	/// 機材の購入価格
	/// </summary>
	public static int GetKizaiBuyMoneyMaster( int training_type, int kizai_level )
	{
		// Returns the master purchase price, or 0 when no master record matches the type and
		// level.
		cServerConnectManager.cMasterMachineInfo machine = cSystem.DatabaseMgr.GetMachine( training_type, kizai_level );
		if( machine != null )
		{
			return machine.price;
		}
		
		return 0;
	}
	/// <summary>
	/// 機材の売却価値
	/// </summary>
	public static int GetKizaiSellMoneyMaster( int training_type, int kizai_level )
	{
		// Same lookup as the purchase price, but returns resale_price instead.
		cServerConnectManager.cMasterMachineInfo machine = cSystem.DatabaseMgr.GetMachine( training_type, kizai_level );
		if( machine != null )
		{
			return machine.resale_price;
		}
		
		return 0;
	}
	////--------------------------------------------
	// 機材データクラス 
	////--------------------------------------------
	public class cMachineData
	{
		/// <summary>
		/// This constructor leaves machine_id and effect_type at 0; both constructors leave hp and
		/// max_hp at 0 until SetData or SetKizaiTaikyu assigns them.
		/// </summary>
		public cMachineData()
		{
			this.name = string.Empty;
			this.description = string.Empty;
			this.level = cKizaiData.KIZAI_LEVEL_START;
			this.effect_rise = 0;
			this.price = 0;
			this.resale_price = 0;
		}

		public cMachineData( int id, int type )
		{
			this.machine_id = id;
			this.name = string.Empty;
			this.description = string.Empty;
			this.level = cKizaiData.KIZAI_LEVEL_START;
			this.effect_type = type;
			this.effect_rise = 0;
			this.price = 0;
			this.resale_price = 0;
		}

		public int machine_id{ get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int effect_type { get; set; }
		public int effect_rise { get; set; }
		public int level { get; set; }
		public int price{ get; set; }// 購入価格
		public int resale_price{ get; set; }//売却価格
		public int max_hp{ get; set; }
		/// <summary>
		/// Written by SetData, by SetKizaiTaikyu and, through it, by InitKizaiLevel; GetKizaiTaikyu
		/// reads it back.
		/// </summary>
		public int hp{ get; set; }
	}
}
