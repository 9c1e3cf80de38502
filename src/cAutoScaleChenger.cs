/*
 * Shrinks this object's X and Y scale in Awake when the screen is proportionally narrower than a
 * 1280x720 layout, and leaves wider screens unchanged.
 */
using UnityEngine;

public class cAutoScaleChenger : MonoBehaviour {

    // Use this for initialization
    void Awake () {
        //カメラの解像度
        float camera_width = 1280;
        float camera_height = 720;

        //カメラの比率
        float camera_ratio = camera_width / camera_height;

        //スクリーンの比率
        float screen_ratio = (float)Screen.width / (float)Screen.height;

        // For example, a 1024x768 screen gives 1.333 / 1.778 = 0.75, so X and Y become 0.75 while
        // Z is kept.
        float ratio = screen_ratio / camera_ratio;

        if (ratio < 1)
        {
            Vector3 scale = transform.localScale;
            scale.x = ratio;
            scale.y = ratio;
            transform.localScale = scale;
        }
	}
	
	void Start () {

    }

    // Update is called once per frame
    void Update () {

    }
}
