/// <summary>
/// 守備位置(mainposition の値).
/// </summary>
public enum POSITION
{
	PITCHER = 1,	// 投手
	CATCHER,		// 捕手
	F_BASE,			// 一塁
	SE_BASE,		// 二塁
	TH_BASE,		// 三塁
	SS,				// 遊撃
	L_FILD,			// 左翼
	C_FILD,			// 中堅
	R_FILD,			// 右翼
}
