/*
 * Holds the Inspector-assigned master data assets for the baseball scene and exposes each one
 * through a read-only property. The assets are six batted-data tables, in Full and Meet sets with
 * 08, 12 and 12over variants. There are also tables for batted kind, bunt, command, hit percent,
 * hit up, kiai and stamina, plus a string key/value setting for scene definitions and a finisher
 * setting. No property has a setter, so these references can only be set by Unity serialization.
 * Nothing here loads, checks or changes the assets. A property returns null when its field was
 * left empty in the Inspector.
 */
using UnityEngine;

public class cBaseBallMasterData : MonoBehaviour
{
	/// <summary>
	/// The six batted-data fields share one type, so callers pick a variant by choosing the
	/// property, not by passing a key.
	/// </summary>
	[SerializeField] private cExcelData_BattedData m_BattedData_Full_08;

	public cExcelData_BattedData BattedData_Full_08
	{
		get { return this.m_BattedData_Full_08; }
	}

	[SerializeField] private cExcelData_BattedData m_BattedData_Full_12;

	public cExcelData_BattedData BattedData_Full_12
	{
		get { return this.m_BattedData_Full_12; }
	}

	[SerializeField] private cExcelData_BattedData m_BattedData_Full_12over;

	public cExcelData_BattedData BattedData_Full_12over
	{
		get { return this.m_BattedData_Full_12over; }
	}

	[SerializeField] private cExcelData_BattedData m_BattedData_Meet_08;

	public cExcelData_BattedData BattedData_Meet_08
	{
		get { return this.m_BattedData_Meet_08; }
	}

	[SerializeField] private cExcelData_BattedData m_BattedData_Meet_12;

	public cExcelData_BattedData BattedData_Meet_12
	{
		get { return this.m_BattedData_Meet_12; }
	}

	[SerializeField] private cExcelData_BattedData m_BattedData_Meet_12over;

	public cExcelData_BattedData BattedData_Meet_12over
	{
		get { return this.m_BattedData_Meet_12over; }
	}

	[SerializeField] private cExcelData_BattedKindTable m_BattedKindTable;

	public cExcelData_BattedKindTable BattedKindTable
	{
		get { return this.m_BattedKindTable; }
	}

	[SerializeField] private cExcelData_BuntTable m_BuntTable;

	public cExcelData_BuntTable BuntTable
	{
		get { return this.m_BuntTable; }
	}

	[SerializeField] private cExcelData_CommandTable m_CommandTable;

	public cExcelData_CommandTable CommandTable
	{
		get { return this.m_CommandTable; }
	}

	[SerializeField] private cExcelData_HitPercentTable m_HitPercentTable;

	public cExcelData_HitPercentTable HitPercentTable
	{
		get { return this.m_HitPercentTable; }
	}

	[SerializeField] private cExcelData_HitUpTable m_HitUpTable;

	public cExcelData_HitUpTable HitUpTable
	{
		get { return this.m_HitUpTable; }
	}

	[SerializeField] private cExcelData_KiaiTable m_KiaiTable;

	public cExcelData_KiaiTable KiaiTable
	{
		get { return this.m_KiaiTable; }
	}

	[SerializeField] private cExcelData_StaminaTable m_StaminaTable;

	public cExcelData_StaminaTable StaminaTable
	{
		get { return this.m_StaminaTable; }
	}

	/// <summary>
	/// SceneDefine is a generic string key/value setting, not a table type like the fields above
	/// it.
	/// </summary>
	[SerializeField] private cStringKeyValueSetting m_SceneDefine;

	public cStringKeyValueSetting SceneDefine
	{
		get { return this.m_SceneDefine; }
	}

	[SerializeField] private cFinisherSetting m_Finisher;

	public cFinisherSetting Finisher
	{
		get { return this.m_Finisher; }
	}
}
