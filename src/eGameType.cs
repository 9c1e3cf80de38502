/// <summary>
/// 試合の種類(cGlobalData.nowplayGameType の値, cGame.ePLAY_MODE と同じ).
/// </summary>
public enum eGameType
{
	eGameTypeKoushien = (int)cGame.ePLAY_MODE.KOSHIEN,	// 甲子園
	eGameTypeBig = (int)cGame.ePLAY_MODE.BIG_REAG,		// ビッグリーグ
}
