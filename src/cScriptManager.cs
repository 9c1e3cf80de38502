using UnityEngine;
using Library.DesignPattern;

/// <summary>
/// スクリプト管理(cSystemがSystemの子として生成する)
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Manager/ScriptManager")]
public sealed class cScriptManager : cSingleton<cScriptManager>
{
}
