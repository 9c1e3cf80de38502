/*
 * Loads one scene asynchronously and activates it either as soon as loading ends or when
 * Transition is called. SetLoadConfiguration stores the scene name, load type and auto-transition
 * flag, stops any running load coroutine and starts a new one. The coroutine keeps the
 * AsyncOperation in a field so that Progress and Transition can reach it, and it clears that field
 * and its own handle once the operation is done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// シーン読み込み(cSceneControllerに付けて使う).
/// 指定のシーンを裏で読み込み、読み終わったら切り替える.
/// 自動遷移しない設定の時は Transition() が呼ばれるまで切り替えを待つ.
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Manager/Load")]
public class cLoad : MonoBehaviour
{
	/// <summary> 読み込み方法 </summary>
	public enum eLoadType
	{
		BackGround,		// 非同期で裏読み
	}

	private string			m_SceneName;
	private eLoadType		m_LoadType;
	private bool			m_IsAutoTransition;
	private AsyncOperation	m_Operation;
	private Coroutine		m_Coroutine;

	/// <summary>
	/// 読み込みの進み(0～1). 読み込み中でなければ1.
	/// </summary>
	public float Progress { get { return (m_Operation != null) ? m_Operation.progress : 1.0f; } }

	/// <summary>
	/// 読み込みの設定をして読み込みを始める. 読み込み中のものがあれば、その切り替えはやめて新しい方を読む.
	/// </summary>
	public void SetLoadConfiguration(string scene_name, eLoadType load_type, bool is_auto_transition)
	{
		m_SceneName			= scene_name;
		m_LoadType			= load_type;
		m_IsAutoTransition	= is_auto_transition;

		if (m_Coroutine != null)
		{
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
		}

		switch (m_LoadType)
		{
			case eLoadType.BackGround:
				m_Coroutine = StartCoroutine(Action_LoadBackGround());
				break;
		}
	}

	/// <summary>
	/// 読み込んだシーンへ切り替える(自動遷移しない設定の時に使う).
	/// </summary>
	public void Transition()
	{
		m_IsAutoTransition = true;
		if (m_Operation != null)
		{
			m_Operation.allowSceneActivation = true;
		}
	}

	private IEnumerator Action_LoadBackGround()
	{
		m_Operation = SceneManager.LoadSceneAsync(m_SceneName);
		// While allowSceneActivation is false, Unity holds progress near 0.9 and isDone stays
		// false, so the loop below keeps waiting until Transition sets it true.
		m_Operation.allowSceneActivation = m_IsAutoTransition;

		while (!m_Operation.isDone)
		{
			yield return null;
		}

		// Clearing both fields makes Progress report 1 again and keeps a later
		// SetLoadConfiguration from stopping a coroutine that has already finished.
		m_Operation	= null;
		m_Coroutine	= null;
	}
}
