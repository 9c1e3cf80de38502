/*
 * Acts as the in-between loading scene: on Start it runs the base setup, then, if a scene
 * controller exists, loads the pending destination named by NextSceneName.
 */
using UnityEngine;

/// <summary>
/// 遷移(ローディング)シーン.
/// cSceneController.LoadScene は行き先の前にこのシーンを挟むので、ここから改めて行き先(NextSceneName)を読み込む.
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Scene/SceneTransition")]
public sealed class cSceneTransition : cScene
{
	/// <summary>
	/// 更新が始まる直前に呼ばれます.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// 現在のシーンがこのシーンなので、今度はローディングを挟まずに行き先を読み込む
		if (cSystem.SceneCtrl != null)
		{
			cSystem.SceneCtrl.LoadScene(cSystem.SceneCtrl.NextSceneName);
		}
	}
}
