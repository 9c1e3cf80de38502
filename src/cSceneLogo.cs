/*
 * Logo scene: Start switches the audio snapshot to Main and fires TRANSITION unconditionally.
 * OnTransitionScene loads the Title scene.
 */
using Library.DesignPattern;

/// <summary>
/// ロゴシーン.
/// </summary>
[UnityEngine.DisallowMultipleComponent]
[UnityEngine.AddComponentMenu("Scripts/Scene/SceneLogo")]
public sealed class cSceneLogo : cScene
{
	/// <summary>
	/// 更新が始まる直前に呼ばれます.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		// A zero time applies the snapshot at once.
		cSystem.AudioMgr.ChangeSnapshot(cAudioManager.eSnapshot.Main, 0.0f);
		// どんな場合でも次へ
		TransitionFSM("TRANSITION");
	}

	/// <summary>
	/// シーン遷移先.
	/// </summary>
	public void OnTransitionScene()
	{
		cSystem.SceneCtrl.LoadScene("Title", true);
	}
}
