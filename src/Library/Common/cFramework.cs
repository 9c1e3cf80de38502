using UnityEngine;

namespace Library.Common
{
	/// <summary>
	/// フレームワーク
	/// </summary>
	[AddComponentMenu("Scripts/Library/Common/Framework")]
	public class cFramework : MonoBehaviour
	{
		/// <summary>
		/// デフォルトFPS
		/// </summary>
		const float m_fDefFPS = 60f;

		int m_nCount			= 0;
		float m_fTime			= 0f;
		/// <summary>
		/// プロパティー：現在シーンのフレーム数
		/// </summary>
		public int 		_nFps		{ get; private set;	}
		/// <summary>
		/// プロパティー：シーンに設定されているフレーム数
		/// </summary>
		public int 		_nBaseFps	{ get; private set;	}
		/// <summary>
		/// プロパティー：シーン名
		/// </summary>
		public string 	_sSceneName	{ get; private set;	}

		public void SetFpsRate()
		{
		}
		/// <summary>
		/// フレーム数設定
		/// </summary>
		public void SetFpt(int fps)
		{
			// The engine may not reach this rate; _nFps reports the rate actually measured.
			Application.targetFrameRate = fps;
			_nBaseFps = fps;

			Debug.Log("Frame Rate : "+fps);
		}
		/// <summary>
		/// Start
		/// </summary>
		void Start ()
		{
			this.SetFpt(30);
			// Seeds the reading until Update has measured a full second.
			_nFps = 30;
		}
		/// <summary>
		/// Update
		/// </summary>
		void Update ()
		{
			m_fTime += Time.deltaTime;
			m_nCount++;
			// Frames are counted over at least one second; for example, 31 frames in 1.02 s
			// reports 31.
			if ( m_fTime >= 1f)
			{
				_nFps = m_nCount;
				// The extra time past one second carries over instead of being dropped, so the
				// windows do not drift.
				m_fTime -= 1f;
				m_nCount = 0;

				SetFpsRate();
			}
		}
	}
}
