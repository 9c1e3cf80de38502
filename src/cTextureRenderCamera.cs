/*
 * Renders a Camera into a RenderTexture with a 24-bit depth buffer, created once in Awake at
 * textureSize. After a render it runs cbPostRender and deactivates its GameObject, at once when
 * delay is 0 or otherwise after delay seconds.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("Scripts/Behaviour/Common/TextureRenderCamera")]
public class cTextureRenderCamera : cMonoBehaviourEx
{
    public Vector2 textureSize { get; set; }
    public RenderTexture renderTexture { get; private set; }

    public UnityAction cbPostRender { get; set; }

    // -----------------------------------------------
    // 대기 프로퍼티
    // -----------------------------------------------
    public float delay { get; set; }

    // -----------------------------------------------
    // 초기화 함수
    // -----------------------------------------------
    void Awake()
    {
        this.renderTexture = new RenderTexture((int)this.textureSize.x, (int)this.textureSize.y, 24);
        this.renderTexture.enableRandomWrite = false;
        this.GetComponent<Camera>().targetTexture = this.renderTexture;
    }

    // -----------------------------------------------
    // 모든 카메라 렌더링 이후 호출 함수
    // -----------------------------------------------
    void OnPostRender()
    {
        if(null != this.cbPostRender) this.cbPostRender();
        // Only an exact zero deactivates immediately. Otherwise Invoke calls DisActive by name
        // after delay seconds, so renaming that method breaks this path.
        if(0 == this.delay) this.gameObject.SetActive(false);
        else this.Invoke("DisActive", this.delay);
    }

    void DisActive()
    {
        this.gameObject.SetActive(false);
    }
}
