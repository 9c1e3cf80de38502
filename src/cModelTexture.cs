/*
 * Holds four serialized texture arrays behind read-only properties. cModelLoad loads it from
 * Resources and uses the number, skin, uniform-line and pants-line textures.
 */
using UnityEngine;

/// ====================================================================
/// <summary>
/// モデルのテクスチャなどを保管しているクラス
/// </summary>
public class cModelTexture : MonoBehaviour {
    /// <summary>
    /// Uniform numbers 1–18 map to entries 0–17.
    /// </summary>
    public Texture2D[] NumberTexture {
		get {
			return m_NumberTexture;
		}
	}

	public Texture2D[] SkinTexture {
		get {
			return m_SkinTexture;
		}
	}

	public Texture2D[] UniformLineTexture {
		get {
			return m_UniformLineTexture;
		}
	}

	public Texture2D[] PantsLineTexture {
		get {
			return m_PantsLineTexture;
		}
	}

	[SerializeField]
	private Texture2D[]		m_NumberTexture		= null;
	[SerializeField]
	private Texture2D[]		m_SkinTexture		= null;
	[SerializeField]
	private Texture2D[]		m_UniformLineTexture= null;
	[SerializeField]
	private Texture2D[]		m_PantsLineTexture	= null;
}
