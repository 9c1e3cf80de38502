using UnityEngine;
using Library.DesignPattern;

/// <summary>
/// エフェクト管理(cSystemがSystemの子として生成する)
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Manager/EffectManager")]
public sealed class cEffectManager : cSingleton<cEffectManager>
{
}
