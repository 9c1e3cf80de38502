/*
 * Runs the quest scene. On initialization it asks the scene's state machine to transition once
 * base initialization succeeds. It reads notifications sent by other scenes and then always passes
 * each one on to the base handler.
 */
using UnityEngine;

/// <summary>
/// クエストシーン.
/// </summary>
[AddComponentMenu("Scripts/Scene/SceneAdventure")]
[DisallowMultipleComponent]
public sealed class cSceneAdventure : cScene
{
	//============================================================
	// 公開関数
	//------------------------------------------------------------
	/// <summary>
	/// 通知を受け取る.
	/// </summary>
	/// <param name="subject"></param>
	/// <returns></returns>
	public override bool Notify(cMonoBehaviourEx subject)
	{
		// The loop runs only for a subject that passes its implicit bool check, carries subject
		// data and is itself a scene.
		if (subject && subject.SubjectData != null && subject is cScene)
		{
			var count = subject.SubjectData.Count();
			for (var i = 0; i < count; ++i)
			{
				var data = subject.SubjectData[i];
				var command = data.Command;
				switch (command)
				{
					case Library.Common.telvarenDefine.eSendType.ConnectFinished:
						//通信完了.
						var conn_type = (cServerConnectManager.eConnectType)((int)data.Argument[0]);
						break;
				}
			}
		}

		// Whatever the loop matched, the base class still receives the notification, and its
		// result is returned.
		return base.Notify(subject);
	}

	//============================================================
	// 保護関数
	//------------------------------------------------------------
	/// <summary>
	/// 初期化処理.
	/// </summary>
	/// <returns></returns>
	protected override bool OnInitialize()
	{
		//遷移を開始.
		if (base.OnInitialize())
		{
			// The transition is requested only when base initialization reports success.
			TransitionFSM("TRANSITION");
		}

		// True is returned whether or not base initialization succeeded.
		return true;
	}
}
