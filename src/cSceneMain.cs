using UnityEngine;
using Library.DesignPattern;
using Library.Common;

/// <summary>
/// メインシーン.
/// </summary>
[UnityEngine.DisallowMultipleComponent]
[UnityEngine.AddComponentMenu("Scripts/Scene/SceneMain")]
public sealed class cSceneMain : cScene
{
}
