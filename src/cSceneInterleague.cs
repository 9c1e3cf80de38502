/*
 * Interleague scene component: it advances its state machine with TRANSITION after a successful
 * base initialisation and relies on the base scene for notification results.
 */
using UnityEngine;
using UnityEngine.UI;
using Library.FileUtility;
using Library.Common;
using Library.DesignPattern;

/// <summary>
/// シーン:インターリーグ.
/// </summary>
[AddComponentMenu("Scripts/Scene/SceneInterleague")]
[DisallowMultipleComponent]
public sealed class cSceneInterleague : cScene
{
    /// <summary>
    /// イベント受け取り.
    /// </summary>
    /// <param name="subject">通知組み込み Monobehaviour.</param>
    /// <returns>true以外でイベントの伝播を止める.</returns>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Only notifications from a scene with subject data are looked at. The connect type cast
        // needs Argument[0] to box an int, or the unboxing throws.
        if (subject && subject.SubjectData != null && subject is cScene)
        {
            for (int index = 0, count = subject.SubjectData.Count(); index < count; ++index)
            {
                cSubjectData.cData data = subject.SubjectData[index];

                switch (data.Command)
                {
                    case telvarenDefine.eSendType.ConnectFinished:
                        {
                            cServerConnectManager.eConnectType type = (cServerConnectManager.eConnectType)(int)data.Argument[0];
                        }
                        break;
                }
            }
        }

        // The base scene alone decides whether propagation continues.
        return base.Notify(subject);
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <returns>true:シーンに通知が送られる.</returns>
    protected override bool OnInitialize()
    {
        // 自動的に遷移.
        if (base.OnInitialize())
        {
            // The transition happens only when base initialisation succeeds.
            this.TransitionFSM(cScene.eEvent.TRANSITION.Name);
        }

        // Initialisation always reports true, even after a base failure.
        return true;
	}
}
