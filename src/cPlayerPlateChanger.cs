/*
 * Holds four sprite lists set in the inspector (name plates, fielding position icons, horizontal
 * and vertical year labels) and exposes each through a getter-only property.
 */
using UnityEngine;

public class cPlayerPlateChanger : MonoBehaviour {

	//プロパティ//
	public Sprite[] NamePlateImgList	{ get { return namePlateImgList; } }
	/// <summary>
	/// These getters return the array itself, so a caller changing an element changes it for every
	/// user.
	/// </summary>
	public Sprite[] PositionIconImgList	{ get { return positionIconImgList; } }
	public Sprite[] YearHorizontalList	{ get { return yearHorizontalList; } }
	public Sprite[] YaerVerticalList	{ get { return yaerVerticalList; } }

	//変数
	[SerializeField, Header( "画像リスト：名前プレート画像" )]	
	private Sprite[] namePlateImgList;
	[SerializeField, Header( "画像リスト：守備位置画像" )]	
	private Sprite[] positionIconImgList;
	[SerializeField, Header( "画像リスト：学年横書き画像" )]	
	private Sprite[] yearHorizontalList;
	[SerializeField, Header( "画像リスト：学年縦書き画像" )]	
	private Sprite[] yaerVerticalList;   

}
