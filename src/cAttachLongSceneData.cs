/*
 * Edit-mode tool run from the inspector button, which calls SetObject. For each child whose first
 * grandchild is named "ks_cha_o001", it adds a cLongSceneCharactorLoad to the child, gives it that
 * grandchild's animator controller and destroys the grandchild. It then removes this component.
 */
using UnityEngine;

[ExecuteInEditMode]
public class cAttachLongSceneData : MonoBehaviour
{
    [SerializeField, ButtonAttribute("SetObject", "設定")]
    private int SettingButton;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// 選手のアニメーションを変更し、自身を削除
    /// </summary>
    public void SetObject()
    {
        // 選手のアニメーションを変更
        for (int i = 0; i < transform.childCount; ++i)
        {
            // Children with no children of their own are skipped, because GetChild(0) below would
            // throw on them.
            if (transform.GetChild(i).childCount == 0)
                continue;

            if (transform.GetChild(i).GetChild(0).name == "ks_cha_o001")
            {
                cLongSceneCharactorLoad lscl = transform.GetChild(i).gameObject.AddComponent<cLongSceneCharactorLoad>();
                lscl.SetController(transform.GetChild(i).GetChild(0).GetComponent<Animator>().runtimeAnimatorController);
                // The controller was passed on just before this line, so destroying the grandchild
                // here does not lose it.
                DestroyImmediate(transform.GetChild(i).GetChild(0).gameObject);
                
            }
        }

        // 自身の削除
        DestroyImmediate(this);
    }
}
