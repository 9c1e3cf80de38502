/*
 * Turns a master skill record into the list of abilities it raises at a given timing.
 * GetSkillEffect looks the skill up through the database manager, checks the positive up-values
 * that belong to that timing and returns them in a fixed order, or null when the skill is unknown
 * or raises nothing at that timing.
 */
using System.Collections.Generic;

/// <summary>
/// 試合中のスキル効果
/// </summary>
public static class cSkill
{
	/// <summary>
	/// 発動タイミング
	/// </summary>
	public enum eTiming
	{
		PITCHER,		// 投球時
		BATTER,			// 打撃時
		DEFENCE,		// 守備時
	}

	/// <summary>
	/// 効果(上がる能力)
	/// </summary>
	public enum eEffect
	{
		POW,			// 打力
		TEC,			// 技巧
		RUN,			// 走力
		FST,			// 球速
		BRK,			// 変化
		STA,			// スタミナ
	}

	/// <summary>
	/// マスターのスキルから、そのタイミングで上がる能力の一覧を返す。無ければ null
	/// </summary>
	public static eEffect[] GetSkillEffect( int skill_id, eTiming timing, cBaseBallMain.Count count )
	{
		cServerConnectManager.cMasterSkillInfo info = cSystem.DatabaseMgr.GetSkill( skill_id );
		if( info == null )
		{
			return null;
		}

		List<eEffect> list = new List<eEffect>();
		switch( timing )
		{
		case eTiming.PITCHER:
			if( info.upfst > 0 ) list.Add( eEffect.FST );
			if( info.upbrk > 0 ) list.Add( eEffect.BRK );
			if( info.upsta > 0 ) list.Add( eEffect.STA );
			break;
		case eTiming.BATTER:
			if( info.uppow > 0 ) list.Add( eEffect.POW );
			if( info.uptec > 0 ) list.Add( eEffect.TEC );
			if( info.uprun > 0 ) list.Add( eEffect.RUN );
			break;
		// Defence checks only the TEC and RUN up-values, so a skill whose only positive value is
		// uppow yields null here.
		case eTiming.DEFENCE:
			if( info.uptec > 0 ) list.Add( eEffect.TEC );
			if( info.uprun > 0 ) list.Add( eEffect.RUN );
			break;
		}
		return ( list.Count > 0 ) ? list.ToArray() : null;
	}
}
