/*
 * In Awake, sets this RectTransform's height to the reference rect's height plus twice an
 * aspect-scaled margin, minus m_AddSize.
 */
using UnityEngine;

public class cHeightChenger : MonoBehaviour
{
	[Header("参照するGameObject")]
	[SerializeField]
	RectTransform	m_PRect;

	[Header("参照したGameObjectの大きさからいくつの大きさに縮めるか")]
	[SerializeField]
	float	m_Size;

	[Header("余分に高さの大きさを変更したいとき")]
	[SerializeField]
	float	m_AddSize = 0.0f;

	// Use this for initialization
	void Awake()
	{
		RectTransform	_myTransform = this.GetComponent<RectTransform>();
		if(m_PRect != null && _myTransform != null)
		{
			float	width		= 1280.0f;
			float	height		= 720.0f;
			float	minRatio 	= height / width;
			float	screenRatio	= (float)Screen.height / (float)Screen.width;
			// Screen height/width over 720/1280: a 1280x960 screen gives 0.75 / 0.5625 ≈ 1.33, so
			// m_Size 30 adds 40 twice.
			float	scale		= screenRatio / minRatio;
			Debug.Log( "Awake :: scale=" + scale );

			// 親の大きさ		
			float size = m_Size * scale;

			// サイズを変更する
			Vector2 sd = _myTransform.sizeDelta;
			sd.y = m_PRect.sizeDelta.y + size + size - m_AddSize;
			_myTransform.sizeDelta = sd;
		}
		
	}

	void Start()
	{
	
	}

	void Update()
	{
	}

}
