using UnityEngine;
using UnityEngine.UI;
using Library.DesignPattern;
using Library.Common;

/// <summary>
/// ロットシーン.
/// </summary>
[UnityEngine.DisallowMultipleComponent]
[UnityEngine.AddComponentMenu("Scripts/Scene/SceneLot")]
public sealed class cSceneLot : cScene
{
}
