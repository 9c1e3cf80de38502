/*
 * Shows a card's training stats on a Unity UI panel: each setter takes values from the caller and
 * writes them as text into Text components wired in the Inspector. Nothing is read back or cached,
 * so each label shows whatever the last call wrote.
 */
using UnityEngine;
using UnityEngine.UI;

public class cTrainingStatusBoard : MonoBehaviour
{
	/// <summary>
	/// All Text references are filled through the Inspector; a setter fails when it writes to a
	/// field left unassigned.
	/// </summary>
	[SerializeField] private Text kyuiLvText;
	[SerializeField] private Text kyuiPointText;
	[SerializeField] private Text henkaLvText;
	[SerializeField] private Text henkaPointText;
	[SerializeField] private Text staminaLvText;
	[SerializeField] private Text staminaPointText;
	[SerializeField] private Text koudaLvText;
	[SerializeField] private Text koudaPointText;
	[SerializeField] private Text chodaLvText;
	[SerializeField] private Text chodaPointText;
	[SerializeField] private Text defLvText;
	[SerializeField] private Text defPointText;
	[SerializeField] private Text skillText;
	[SerializeField] private Text specialLvText;
	[SerializeField] private Text specialText;
	
	// Use this for initialization
	void Awake()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	/// <summary>
	/// Prepending an empty string turns each int into its decimal text, so level 12 and points 340
	/// show as "12" and "340".
	/// </summary>
	public void SetKyuiText(int status_lv, int status_point)
	{
		kyuiLvText.text = "" + status_lv;
		kyuiPointText.text = "" + status_point;
	}
	
	public void SetHenkaText(int status_lv, int status_point)
	{
		henkaLvText.text = "" + status_lv;
		henkaPointText.text = "" + status_point;
	}

	public void SetStaminaText(int status_lv, int status_point)
	{
		staminaLvText.text = "" + status_lv;
		staminaPointText.text = "" + status_point;
	}
	
	public void SetKoudaText(int status_lv, int status_point)
	{
		koudaLvText.text = "" + status_lv;
		koudaPointText.text = "" + status_point;
	}

	public void SetChodaText(int status_lv, int status_point)
	{
		chodaLvText.text = "" + status_lv;
		chodaPointText.text = "" + status_point;
	}
	
	public void SetDefText(int status_lv, int status_point)
	{
		defLvText.text = "" + status_lv;
		defPointText.text = "" + status_point;
	}
	
	/// <summary>
	/// A null skill_text concatenates as an empty string, so the label is cleared instead of
	/// throwing.
	/// </summary>
	public void SetSkillText(string skill_text)
	{
		skillText.text = "" + skill_text;
	}
	
	/// <summary>
	/// Unlike the skill label, the special text arrives as an int and is shown as its number.
	/// </summary>
	public void SetSpecialText(int special_lv, int special_text)
	{
		specialLvText.text = "" + special_lv;
		specialText.text = "" + special_text;
	}
}
