using UnityEngine;

/// <summary>
/// 試合メニューのタイトル表示(cShiaiMenuControllerのシリアライズ項目として置かれる)
/// </summary>
[AddComponentMenu("Scripts/Behaviour/UserInterface/MenuTitle")]
public class cMenuTitle : MonoBehaviour
{
}
