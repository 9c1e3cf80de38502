/*
 * Mirrors a horizontal scroll list onto an elliptical carousel. Each frame, every scroll item's x
 * offset from the first item is wrapped into one loop width and turned into an angle. That angle
 * places, scales and orders a matching icon. OnScrollItemCheck must run first: it gathers the
 * scroll items and, on its first call only, fixes the spacing, loop width and origin that Update
 * relies on. Front icons (angle 0) sit at the bottom at full size, and back icons shrink toward
 * perseOffset.
 */
using UnityEngine;

//各アイコンの座標再設定
public class cGamenaiMainIconRotate : MonoBehaviour {
    //コンテンツの親OBJ
    [SerializeField]
    private GameObject scrollItemParent;
    //表示アイテム配置情報管理
    private Transform[] transList;
    /// <summary>
    /// Holds one more icon than there are scroll items: item 0 drives both icons 0 and 1, and each
    /// item i from 1 on drives icon i+1.
    /// </summary>
    [SerializeField]
    private GameObject[] iconList;

    private bool offsetSetFlg = false;
    /// <summary>
    /// Spacing between the first two scroll items; loopMaxWidth is this times the item count, the
    /// distance for one full turn.
    /// </summary>
    private float loopOffset = 0.0f;
    private int loopObjectCount = 0;

    private int baseDepth = 0;
    private int depthQuality = 0;

    //回転中心情報
    [SerializeField]
    private Transform centerObj;
    /// <summary>
    /// With their zero x, these give x = sin(a)*220 and y = -120*cos(a) for angle a, an ellipse 220
    /// wide and 120 high either side of the centre.
    /// </summary>
    private Vector2 normalVec;
    private Vector2 tangentVec;

    private float firstPosX;

    private readonly float PI2_RAD = Mathf.PI * 2.0f;
    private readonly float PI1h_RAD = Mathf.PI * (3.0f / 2.0f);
    private readonly float ROTATE_W = 220;
    private readonly float ROTATE_H = 120;
    [SerializeField]
    private float perseOffset = 0.5f;

    [SerializeField, Header("ボタンの大きさ設定")]
    private float buttonScale = 1.0f;

    private float loopMaxWidth = 1;

    void Awake() {
        Vector3 obj = centerObj.position;
        normalVec = new Vector2(0.0f, -ROTATE_H);
        tangentVec = new Vector2( ROTATE_W, ROTATE_H);
        depthQuality = 100;
        baseDepth = 10;
        for (int i = 0; i < iconList.Length; i++) {
            cButtonPlayCheck obj_Comp = iconList[i].GetComponent<cButtonPlayCheck>();
            if (obj_Comp != null) {
                // Gives each icon's cButtonPlayCheck a band of 0.01 either side of buttonScale,
                // the factor Update multiplies into every icon's scale.
                obj_Comp.SetPointMin(buttonScale - 0.01f);
                obj_Comp.SetPointMax(buttonScale + 0.01f);
            }
        }
    }
    void Update() {
        // transList stays null until OnScrollItemCheck runs, so nothing moves before then.
        if (transList != null) {
            int fromObjCount = transList.Length;
            if (fromObjCount > 0) {
                int[] tmp_Depth = new int[fromObjCount];

                int pos = 0;
                for (int i = 0; i < fromObjCount; i++) {
                    Vector3 obj_Pos = transList[i].position;
                    Vector3 obj_Scale = transList[i].localScale;

                    pos = i;
                    if (i >= 1) {
                        pos = i + 1;
                    }
                    
                    obj_Pos.x = obj_Pos.x / 1;
                    obj_Pos.x = obj_Pos.x - firstPosX;
                    if (obj_Pos.x < 0) {
                        // Wraps items left of the origin by adding one loop width: with spacing
                        // 100 and five items, -50 becomes 450, and dividing by 500 gives 0.9 of a
                        // turn.
                        obj_Pos.x = (transList.Length - 1) * loopOffset + loopOffset - Mathf.Abs(obj_Pos.x);
                    }
                    obj_Pos.x = obj_Pos.x / loopMaxWidth;


                    obj_Pos.x = obj_Pos.x * PI2_RAD;
                    float dy = obj_Pos.x + PI1h_RAD;
                    // rate is 1 at the front (angle 0) and 0 at the back (angle π); it drives both
                    // scale and depth.
                    float rate = Mathf.Cos(obj_Pos.x) * 0.5f + 0.5f;

                    // Since sin(a + 3π/2) equals -cos(a), y comes to -120 at the front and 120 at
                    // the back.
                    obj_Pos.y = (Mathf.Sin(dy) + 1) * tangentVec.y + normalVec.y;
                    obj_Pos.x = Mathf.Sin(obj_Pos.x) * tangentVec.x + normalVec.x;

                    iconList[pos].transform.localPosition = obj_Pos;

                    // The factor runs from 1 at the front down to perseOffset at the back, so 0.5
                    // when rate is 0 with the default.
                    obj_Scale = obj_Scale * ((1  - perseOffset) * rate + perseOffset);
                    obj_Scale = obj_Scale * buttonScale;
                    iconList[pos].transform.localScale = obj_Scale;

                    //ゼロの場合はもう一個あるので
                    if (i == 0) {
                        iconList[pos + 1].transform.localPosition = obj_Pos;
                        iconList[pos + 1].transform.localScale = obj_Scale;
                    }

                    // Depth key from 0 to 100, where front items get the larger keys.
                    tmp_Depth[i] = (int)(rate * depthQuality);
                }

                int[] tmp_Sort = Library.Common.telvarenMath.QuickSort(ref tmp_Depth, Library.Common.eOrderType.Ascending);
                // Sibling indexes start at 10 and step by 3, so the extra icon for item 0 can take
                // the slot just after its partner.
                int currentDepth = baseDepth;
                for (int i = 0; i < tmp_Sort.Length; i++) {
                    for (int j = 0; j < iconList.Length; j++) {
                        pos = j;
                        if (j >= 1) {
                            pos = j + 1;
                        }
                        
                        // The sorted result is used here as item indices, ordered by ascending
                        // depth, so the front item is placed last and drawn on top.
                        if (j == tmp_Sort[i]) {
                            iconList[pos].transform.SetSiblingIndex(currentDepth);
                            //もう一個あるので
                            if (pos == 0) {
                                iconList[pos + 1].transform.SetSiblingIndex(currentDepth+1);
                            }
                            currentDepth += 3;
                        }
                    }
                }
            }
        }
    }
    
    //アイコンの配置チェック
    public void OnScrollItemCheck() {
        if (scrollItemParent != null) {
            loopObjectCount = scrollItemParent.transform.childCount;
            transList = new Transform[loopObjectCount];
            for (int i = 0; i < loopObjectCount; i++) {
                transList[i] = scrollItemParent.transform.GetChild(i);
            }
        }
        // Needs at least two children, because the spacing comes from the first two.
        float topPos = transList[0].position.x;
        float postPos = transList[1].position.x;
        // Spacing, loop width and origin are taken on the first call only, so later calls refresh
        // transList but keep the first layout's measures.
        if (offsetSetFlg == false) {
            loopOffset = postPos-topPos;
            loopMaxWidth = loopOffset * loopObjectCount;
            offsetSetFlg = true;
            firstPosX = topPos;
        }
    }
}
