using UnityEngine;

/// <summary>
/// Uni SPHERE 用クラス(操作3)
/// </summary>
public static partial class cUSEncoder{

	public partial class ToSJISString {
		private static ushort[] table; // 文字テーブル

		/// <summary>
		/// ユニコード番号よりShift_JIS文字コードを取得
		/// </summary>
		/// <returns>0~0xFFFFの値(0x0000は文字に存在しない)</returns>
		/// <param name="unicode_code">Unicode code.</param>
		public static ushort GetCode( ushort unicode_code ) {
			// Direct index, so the table needs all 65536 entries; 0 marks a code with no Shift_JIS
			// character.
			return table[ unicode_code ];
		}

	}

}
