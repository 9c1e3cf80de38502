/*
 * Tracks the active cScene, a history of previous scene names and a measured frame rate. It starts
 * scene changes either through a cLoad component or directly with SceneManager. LoadScene sends a
 * new destination through the Transition scene first, while LoadLevel and LoadPrevLevel move along
 * the name history.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Library.Common;
using Library.DesignPattern;

[AddComponentMenu(@"Scripts/Manager/SceneController")]
public class cSceneController : cSingleton<cSceneController>
{
	#region クラス変数
	private cLoad m_Load;
	/// <summary>
	/// m_Time sums deltaTime and m_Count counts frames. Update publishes the count as Fps each time
	/// a full second has accumulated.
	/// </summary>
	private float m_Time;
	private int m_Count;
	#endregion

	#region プロパティ
	public cScene Scene { get; set; }
	public int BaseFps { get; private set; }
	public int Fps { get; private set; }
	public string PrevSceneName { get; private set; }
	public string NextSceneName { get; private set; }
	private List<string> m_PrevSceneNameList = new List<string>();
	public float Progress { get { return (m_Load != null) ? m_Load.Progress : 1; } }
	#endregion

	#region Unity関数
	protected override void Awake()
	{
		base.Awake();

		string _oTitle = "Title";
		this.PrevSceneName = _oTitle;
		this.NextSceneName = _oTitle;

		#region シーンクラスが登録されていなかったら、自動で登録してみる。
		if (this.Scene == null)
		{
			// Casts 0 up to the name count minus one to cSceneNameEnum, so only enum values
			// numbered from 0 without gaps are tried. A label of Battle.unity would make it look
			// for an object named SceneBattle; the first match wins.
			int enumLength = System.Enum.GetNames(typeof(cSceneNameEnum)).Length;
			for (int i = 0; i < enumLength; i++)
			{
				string label = LabeledEnumAttribute.GetLabel((cSceneNameEnum)i);
				string file_name = System.IO.Path.GetFileNameWithoutExtension(label);

				string sceneObjName = "Scene" + file_name;
				GameObject scene_object = GameObject.Find(sceneObjName);
				if (scene_object == null) { continue; }

				this.Scene = scene_object.GetComponent<cScene>();
				_oTitle = file_name;
				this.PrevSceneName = _oTitle;
				this.NextSceneName = _oTitle;
				m_PrevSceneNameList.Insert(0, NextSceneName);

				break;
			}
		}
		#endregion

		if (this.Scene == null)
		{
			Debug.LogWarning("cSceneController.Start => 初期シーンがnullです。");
		}
	}

	protected override void Start()
	{
		base.Start();
		SetFrameRate(telvarenDefine.DEFAULT_FPS);
		// Unity ignores targetFrameRate while vSync is on, so vSync is turned off here.
		QualitySettings.vSyncCount = 0;
	}

	// Update is called once per frame
	protected override void Update()
	{
		base.Update();

		m_Count++;
		if ((m_Time += Time.deltaTime) >= 1.0f)
		{
			Fps = m_Count;
			// Subtracting 1 keeps the surplus time. For example, 60 frames over 1.02 s gives Fps
			// 60, and the next second starts at 0.02.
			m_Time -= 1.0f;
			m_Count = 0;
		}
	}
	#endregion

	#region Public関数
	public void LoadScene(string name, bool is_auto_transition = true)
	{
		cGlobalData.AddDebugStr("0 LoadScene : " + name);

		iTween.Stop();

		string scene_name = name;

		//「次のシーンとは異なるシーン移動命令が投げられた場合」に（ローディング）シーンインを起動する。
		if (
			NextSceneName != name && //「移動しようとしているシーンが、次シーンと異なる場合」＆
			!(Scene is cSceneTransition) //「現在のシーンが（ローディング）シーンでは無い場合」
			)
		{
			//遷移シーン（ローディング）の生成を行う。
			scene_name = "Transition";

			// A move to a new destination from outside cSceneTransition loads Transition instead
			// and clears the history. NextSceneName still records the real target, so when the
			// transition calls LoadScene with that name again, the check fails and the real scene
			// loads.
			m_PrevSceneNameList.Clear();
		}

		NextSceneName = name;

		cSystem.ResetManager();
		cGlobalData.AddDebugStr("1 LoadScene : ");
		m_Load = GetComponent<cLoad>();
		if (m_Load != null)
		{
			cGlobalData.AddDebugStr("2-1 LoadScene m_Load != null");
		}
		else
		{
			cGlobalData.AddDebugStr("2-2 LoadScene m_Load == null");
		}
		if (!m_Load)
		{
			m_Load = m_pInfo.GameObject.AddComponent<cLoad>();
			cGlobalData.AddDebugStr("3 LoadScene : ");
		}
		
		m_Load.SetLoadConfiguration(scene_name, cLoad.eLoadType.BackGround, is_auto_transition);
		cGlobalData.AddDebugStr("4 LoadScene : ");
	}
	public void Transition()
	{
		if (m_Load)
		{
			m_Load.Transition();
		}
	}
	public void LoadLevel(string name, bool is_register_prev_scene = true)
	{
		if (is_register_prev_scene)
		{
			// NextSceneName holds the scene last requested, which is taken as the one being left.
			m_PrevSceneNameList.Insert(0, NextSceneName);
			PrevSceneName = NextSceneName;
		}
		NextSceneName = name;
		SceneManager.LoadScene(name);
	}
	public void LoadPrevLevel()
	{
		//登録されていなかったら終了
		if (string.IsNullOrEmpty(PrevSceneName)) { return; }

		// PrevSceneName is moved back to the next entry of the history after loading.
		LoadLevel(PrevSceneName, false);
		// The history list may be empty, for example after LoadScene has cleared it.
		if (m_PrevSceneNameList.Count > 0) { m_PrevSceneNameList.RemoveAt(0); }
		// Example: from A, LoadLevel(B) then LoadLevel(C) leaves the list as [B, A]. LoadPrevLevel
		// then loads B, drops B from the list and sets PrevSceneName to A.
		PrevSceneName = (m_PrevSceneNameList.Count > 0) ? m_PrevSceneNameList[0] : null;
	}
	public void SetFrameRate(int rate)
	{
		int frame_rate = rate;
		BaseFps = frame_rate;
		// Fps reads the target rate until Update has measured a full second.
		Fps = frame_rate;

		Application.targetFrameRate = frame_rate;

		Debug.Log("[INFO] FPS : " + Fps);
	}

	public Type GetScene<Type>() where Type : cScene
	{
		if (this.Scene is Type)
		{
			return this.Scene as Type;
		}
		return null;
	}

	public int GetFrameRate()
	{
		return UnityEngine.Application.targetFrameRate;
	}

	#endregion
}
