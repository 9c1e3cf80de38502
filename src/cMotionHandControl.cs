/*
 * Switches which hand, glove and face parts of a 3D character are visible by reading numbers that
 * animation writes into transforms. Each LateUpdate rounds the local X euler angle of the left and
 * right hand carriers to an integer. When a number differs from the last one handled,
 * SetLeftHandPart or SetRightHandPart hides the part currently shown and shows the part mapped to
 * that number. The face carrier's local position drives the eyebrow objects and the eye and mouth
 * textures in the same way. The Set...Object methods force a role's starting hand parts and
 * role-only objects, and InitObject, run on every OnEnable, resets the hands and finds the face
 * materials.
 */
using UnityEngine;
using Library.Common;
using System.Collections.Generic;

public class cMotionHandControl : MonoBehaviour {

    /// <summary>
    /// Within this class it is only read by GetLefty and written by SetLefty.
    /// </summary>
    [SerializeField]
    private bool m_bLefty = false;

    /// <summary>
    /// Carrier whose rounded local X euler angle is the left-hand part number; InitObject zeroes
    /// it.
    /// </summary>
    [SerializeField]
    // 左手のオブジェクト
    private GameObject m_LeftHand;
    [SerializeField]
    // 右手のオブジェクト
    private GameObject m_RightHand;

    /// <summary>
    /// The left part currently shown. Each switch hides it first, then either replaces it or shows
    /// it again when the new number has no object. It stays null until InitObject, a switch or a
    /// Set...Object call assigns one.
    /// </summary>
    private GameObject m_DefaultLeft;
    /// <summary>
    /// The right-hand counterpart of m_DefaultLeft, kept by SetRightHandPart, InitObject and the
    /// Set...Object methods.
    /// </summary>
    private GameObject m_DefaultRight;

    // 現在の左手の番号
    private int m_LeftHandNum;
    // 現在の右手の番号
    private int m_RightHandNum;

    // 右手の部位オブジェクト一覧
    [SerializeField]
    private GameObject[] m_RightHandObject = new GameObject[5];

    // 左手の部位オブジェクト一覧
    [SerializeField]
    private GameObject[] m_LeftHandObject = new GameObject[4];
    
    // 局の部位オブジェクト一覧
    [SerializeField]
    private GameObject[] m_GlobeObject = new GameObject[3];

    // 局の部位オブジェクト一覧
    [SerializeField]
    private GameObject[] m_CatcharGlobeObject = new GameObject[3];

    // バッターでのみ使用されるオブジェ
    [SerializeField]
    private GameObject[] m_BatterObject = new GameObject[2];

    // 野手でのみ使用されるオブジェ
    [SerializeField]
    private GameObject[] m_FielderObject = new GameObject[1];

    // キャッチャーでのみ使用されるオブジェ
    [SerializeField]
    private GameObject[] m_CatcherObject = new GameObject[2];

    // 顔のヌルオブジェクト
    [SerializeField]
    private GameObject m_FaceNull;

    /// <summary>
    /// Index 0 is shown for eyebrow value -1 and index 1 for -2, so at least two entries are
    /// needed.
    /// </summary>
    [SerializeField]
    private GameObject[] m_EyebrowObject = new GameObject[2];

    /// <summary>
    /// Material instance found in InitObject. Its texture name's last character is replaced by the
    /// eye number.
    /// </summary>
    private Material m_EyeObject;
    /// <summary>
    /// Mouth material found in InitObject and handled like the eye material, with the mouth number.
    /// </summary>
    private Material m_MouthObject;

    /// <summary>
    /// Last eyebrow, eye and mouth numbers read from the face carrier. They are compared each frame
    /// so that objects and textures change only when a number changes.
    /// </summary>
    private int m_Eye;
    private int m_Eyebrow;
    private int m_Mouth;

    /// <summary>
    /// Stored by SetBody and returned by GetBody; nothing else in this class reads it.
    /// </summary>
    [SerializeField]
    private int m_Body;

    /// <summary>
    /// ３Ｄタイプ
    /// </summary>
    public enum eMotionType
    {
        Pitcher,
        Catcher,
        Runner,
        Batter
    }
    // 現在の３Ｄタイプ
    public eMotionType MotionType { get; private set; }


    /// <summary>
    /// Runs after the first OnEnable has already called InitObject. Resetting both numbers to -1
    /// makes the first LateUpdate see a mismatch and apply the part selection again, because
    /// rounded euler angles fall in 0..360 and never equal -1.
    /// </summary>
    void Start()
    {
        this.m_LeftHandNum = -1;
        this.m_RightHandNum = -1;
    }

    void Update()
    { }
    /// <summary>
    /// 更新処理(毎フレーム呼び出される更新処理の後)
    /// </summary>
    void LateUpdate()
    {
        // LateUpdate runs after this frame's animation has been applied, so the angles read here
        // are the ones the animation just set.
        int leftNum, rightNum;

        //左手
        leftNum = Mathf.RoundToInt(this.m_LeftHand.transform.localEulerAngles.x);

        // The rounded angle is the part number; for example, an animated X rotation of 11.2
        // degrees gives 11, which selects m_GlobeObject[0]. Unity reports localEulerAngles in
        // 0..360, so a negative key such as -1 reads as 359 and falls to the default case.
        if (this.m_LeftHandNum != leftNum)
        {
            // 降る、投げる動作を追従
            this.SetLeftHandPart();
        }

        //右手
        rightNum = Mathf.RoundToInt(this.m_RightHand.transform.localEulerAngles.x);

        if (this.m_RightHandNum != rightNum)
        {
            // バットを振る動作を追従
            this.SetRightHandPart();
        }

        // Runs every frame; SetFaceData itself skips any face part whose number has not changed.
        this.SetFaceData();
    }

    /// <summary>
    /// Every enable reinitializes the character, so reactivating it zeroes the hand angles and
    /// reads the face materials again.
    /// </summary>
    void OnEnable()
    {
        this.InitObject();
    }

    /// <summary>
    /// 左手のオブジェクトを前フレームの状態に合わせて調整する
    /// </summary>
    private void SetLeftHandPart()
    {
        // The angle is re-read here instead of being passed in, so InitObject can call this
        // directly. After InitObject zeroes the angle this reads 0, which takes the default case.
        int nCurFrame = Mathf.RoundToInt(this.m_LeftHand.transform.localEulerAngles.x);
        this.m_LeftHandNum = nCurFrame;

        if (this.m_DefaultLeft != null)
        {
            this.m_DefaultLeft.SetActive(false);
        }
        // Numbers 1-4 map to m_LeftHandObject[0..3], 11-13 to m_GlobeObject[0..2] and 21-23 to
        // m_CatcharGlobeObject[0..2]. An unmapped number or an empty slot shows again the part
        // that was just hidden, so a visible part is lost only when m_DefaultLeft is null.
        switch (nCurFrame)
        {
            case 1:   // グローブ
                // When the slot is empty, the previous part is restored and stays recorded as
                // current, so the next change hides that part.
                if (this.m_LeftHandObject[0] == null)
                {
                    if (this.m_DefaultLeft != null)
                    {
                        this.m_DefaultLeft.SetActive(true);
                    }
                }
                else
                {
                    this.m_LeftHandObject[0].SetActive(true);
                    this.m_DefaultLeft = this.m_LeftHandObject[0];
                }
                break;
            case 2:   // 右投げ正面
                if (this.m_LeftHandObject[1] == null)
                {
                    if (this.m_DefaultLeft != null)
                    {
                        this.m_DefaultLeft.SetActive(true);
                    }
                }
                else
                {
                    this.m_LeftHandObject[1].SetActive(true);
                    this.m_DefaultLeft = this.m_LeftHandObject[1];
                }
                break;
            case 3:   // 左投げ正面
                if (this.m_LeftHandObject[2] == null)
                {
                    if (this.m_DefaultLeft != null)
                    {
                        this.m_DefaultLeft.SetActive(true);
                    }
                }
                else
                {
                    this.m_LeftHandObject[2].SetActive(true);
                    this.m_DefaultLeft = this.m_LeftHandObject[2];
                }
                break;
            case 4:   // バント
                if (this.m_LeftHandObject[3] == null)
                {
                    if (this.m_DefaultLeft != null)
                    {
                        this.m_DefaultLeft.SetActive(true);
                    }
                }
                else
                {
                    this.m_LeftHandObject[3].SetActive(true);
                    this.m_DefaultLeft = this.m_LeftHandObject[3];
                }
                break;
            case 11:  // 局/右投げ正面
                if (this.m_GlobeObject[0] == null)
                {
                    if (this.m_DefaultLeft != null)
                    {
                        this.m_DefaultLeft.SetActive(true);
                    }
                }
                else
                {
                    this.m_GlobeObject[0].SetActive(true);
                    this.m_DefaultLeft = this.m_GlobeObject[0];
                }
                break;  
            case 12:  // 局/右投げ外野
                if (this.m_GlobeObject[1] == null)
                {
                    if (this.m_DefaultLeft != null)
                    {
                        this.m_DefaultLeft.SetActive(true);
                    }
                }
                else
                {
                    this.m_GlobeObject[1].SetActive(true);
                    this.m_DefaultLeft = this.m_GlobeObject[1];
                }
                break;
            case 13:  // 局/左投げ正面
                if (this.m_GlobeObject[2] == null)
                {
                    if (this.m_DefaultLeft != null)
                    {
                        this.m_DefaultLeft.SetActive(true);
                    }
                }
                else
                {
                    this.m_GlobeObject[2].SetActive(true);
                    this.m_DefaultLeft = this.m_GlobeObject[2];
                }
                break;
            case 21:
                if (this.m_CatcharGlobeObject[0] == null)
                {
                    if (this.m_DefaultLeft != null)
                    {
                        this.m_DefaultLeft.SetActive(true);
                    }
                }
                else
                {
                    this.m_CatcharGlobeObject[0].SetActive(true);
                    this.m_DefaultLeft = this.m_CatcharGlobeObject[0];
                }
                break;
            case 22:
                if (this.m_CatcharGlobeObject[1] == null)
                {
                    if (this.m_DefaultLeft != null)
                    {
                        this.m_DefaultLeft.SetActive(true);
                    }
                }
                else
                {
                    this.m_CatcharGlobeObject[1].SetActive(true);
                    this.m_DefaultLeft = this.m_CatcharGlobeObject[1];
                }
                break;
            case 23:
                if (this.m_CatcharGlobeObject[2] == null)
                {
                    if (this.m_DefaultLeft != null)
                    {
                        this.m_DefaultLeft.SetActive(true);
                    }
                }
                else
                {
                    this.m_CatcharGlobeObject[2].SetActive(true);
                    this.m_DefaultLeft = this.m_CatcharGlobeObject[2];
                }
                break;
            // This case handles 0 after InitObject and any unmapped angle, keeping the previous
            // left part visible.
            default:
                if (this.m_DefaultLeft != null)
                {
                    this.m_DefaultLeft.SetActive(true);
                }
                break;
        }
    }
    /// <summary>
    /// 右手のオブジェクトを前フレームの状態に合わせて調整する
    /// </summary>
    private void SetRightHandPart()
    {
        // Works like SetLeftHandPart, but numbers 1-5 map to m_RightHandObject[0..4] and there is
        // no glove set.
        int nCurFrame = Mathf.RoundToInt(this.m_RightHand.transform.localEulerAngles.x);
        this.m_RightHandNum = nCurFrame;

        if (this.m_DefaultRight != null)
        {
            this.m_DefaultRight.SetActive(false);
        }
        // For example, number 3 shows m_RightHandObject[2] after hiding the current right part;
        // number 6 only re-shows the current one.
        switch (nCurFrame)
        {
            case 1:   // 持つ
                if (this.m_RightHandObject[0] == null)
                {
                    if (this.m_DefaultRight != null)
                    {
                        this.m_DefaultRight.SetActive(true);
                    }
                }
                else
                {
                    this.m_RightHandObject[0].SetActive(true);
                    this.m_DefaultRight = this.m_RightHandObject[0];
                }
                break;
            case 2:   // 投げる
                if (this.m_RightHandObject[1] == null)
                {
                    if (this.m_DefaultRight != null)
                    {
                        this.m_DefaultRight.SetActive(true);
                    }
                }
                else
                {
                    this.m_RightHandObject[1].SetActive(true);
                    this.m_DefaultRight = this.m_RightHandObject[1];
                }
                break;
            case 3:   // 振る　小
                if (this.m_RightHandObject[2] == null)
                {
                    if (this.m_DefaultRight != null)
                    {
                        this.m_DefaultRight.SetActive(true);
                    }
                }
                else
                {
                    this.m_RightHandObject[2].SetActive(true);
                    this.m_DefaultRight = this.m_RightHandObject[2];
                }
                break;
            case 4:   // 走る
                if (this.m_RightHandObject[3] == null)
                {
                    if (this.m_DefaultRight != null)
                    {
                        this.m_DefaultRight.SetActive(true);
                    }
                }
                else
                {
                    this.m_RightHandObject[3].SetActive(true);
                    this.m_DefaultRight = this.m_RightHandObject[3];
                }
                break;
            case 5:   // 振る　大
                if (this.m_RightHandObject[4] == null)
                {
                    if (this.m_DefaultRight != null)
                    {
                        this.m_DefaultRight.SetActive(true);
                    }
                }
                else
                {
                    this.m_RightHandObject[4].SetActive(true);
                    // The shown object is slot 4, and slot 4 is recorded as current, so the next
                    // change hides slot 4.
                    this.m_DefaultRight = this.m_RightHandObject[4];
                }
                break;
            // Number 0 after InitObject lands here, so the right part remembered by InitObject
            // becomes visible again.
            default:
                if (this.m_DefaultRight != null)
                {
                    this.m_DefaultRight.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// バッターアニメーションに切り替える
    /// </summary>
    public void SetBatterObject()
    {
        // Only written in this class; no code here reads it.
        MotionType = eMotionType.Batter;

        // Hiding the current left part before forcing slot 2 keeps a single left part visible.
        // Unlike the LateUpdate path, this assumes m_LeftHandObject[2] is assigned.
        if (this.m_DefaultLeft != null)
        {
            this.m_DefaultLeft.SetActive(false);
        }
        // 左投げを利用
        this.m_LeftHandObject[2].SetActive(true);
        // m_LeftHandNum is left unchanged, so LateUpdate replaces this part only once the animated
        // angle differs from the last number it handled.
        this.m_DefaultLeft = this.m_LeftHandObject[2];

        if (this.m_DefaultRight != null)
        {
            this.m_DefaultRight.SetActive(false);
        }
        // 投げるを利用
        this.m_RightHandObject[1].SetActive(true);
        this.m_DefaultRight = this.m_RightHandObject[1];

        // A batter shows every batter object and hides all fielder and catcher objects. Every
        // array element is used without a null check.
        for (int i = 0; i < this.m_BatterObject.Length; i++)
        {
            this.m_BatterObject[i].SetActive(true);
        }
        for (int i = 0; i < this.m_FielderObject.Length; i++)
        {
            this.m_FielderObject[i].SetActive(false);
        }
        for (int i = 0; i < this.m_CatcherObject.Length; i++)
        {
            this.m_CatcherObject[i].SetActive(false);
        }
    }

    /// <summary>
    /// ランナーアニメーションに切り替える
    /// </summary>
    public void SetRunnerObject()
    {
        // Same hand setup as SetBatterObject; the difference is in which batter objects are
        // visible.
        MotionType = eMotionType.Runner;

        if (this.m_DefaultLeft != null)
        {
            this.m_DefaultLeft.SetActive(false);
        }
        // 左投げを利用
        this.m_LeftHandObject[2].SetActive(true);
        this.m_DefaultLeft = this.m_LeftHandObject[2];

        if (this.m_DefaultRight != null)
        {
            this.m_DefaultRight.SetActive(false);
        }
        //  投げるを利用
        this.m_RightHandObject[1].SetActive(true);
        this.m_DefaultRight = this.m_RightHandObject[1];

        // Only batter object 1 stays visible for a runner, so m_BatterObject needs at least two
        // entries.
        this.m_BatterObject[0].SetActive(false);
        this.m_BatterObject[1].SetActive(true);

        for (int i = 0; i < this.m_FielderObject.Length; i++)
        {
            this.m_FielderObject[i].SetActive(false);
        }
        for (int i = 0; i < this.m_CatcherObject.Length; i++)
        {
            this.m_CatcherObject[i].SetActive(false);
        }
    }

    /// <summary>
    /// ピッチャーアニメーションに切り替える
    /// </summary>
    public void SetPitcherObject()
    {
        // A pitcher gets glove slot 0 on the left and shows the fielder objects, hiding the batter
        // and catcher objects.
        MotionType = eMotionType.Pitcher;

        if (this.m_DefaultLeft != null)
        {
            this.m_DefaultLeft.SetActive(false);
        }
        // 局
        this.m_GlobeObject[0].SetActive(true);
        this.m_DefaultLeft = this.m_GlobeObject[0];

        if (this.m_DefaultRight != null)
        {
            this.m_DefaultRight.SetActive(false);
        }
        // 投げるを利用
        this.m_RightHandObject[1].SetActive(true);
        this.m_DefaultRight = this.m_RightHandObject[1];

        for (int i = 0; i < this.m_BatterObject.Length; i++)
        {
            this.m_BatterObject[i].SetActive(false);
        }
        for (int i = 0; i < this.m_FielderObject.Length; i++)
        {
            this.m_FielderObject[i].SetActive(true);
        }
        for (int i = 0; i < this.m_CatcherObject.Length; i++)
        {
            this.m_CatcherObject[i].SetActive(false);
        }
    }

    /// <summary>
    /// キャッチャーアニメーションに切り替える
    /// </summary>
    public void SetCatcherObject()
    {
        // A catcher gets catcher glove slot 0 on the left and shows only the catcher objects.
        MotionType = eMotionType.Catcher;

        if (this.m_DefaultLeft != null)
        {
            this.m_DefaultLeft.SetActive(false);
        }
        // 局
        this.m_CatcharGlobeObject[0].SetActive(true);
        this.m_DefaultLeft = this.m_CatcharGlobeObject[0];

        if (this.m_DefaultRight != null)
        {
            this.m_DefaultRight.SetActive(false);
        }
        // 投げるを利用
        this.m_RightHandObject[1].SetActive(true);
        this.m_DefaultRight = this.m_RightHandObject[1];

        for (int i = 0; i < this.m_BatterObject.Length; i++)
        {
            this.m_BatterObject[i].SetActive(false);
        }
        for (int i = 0; i < this.m_FielderObject.Length; i++)
        {
            this.m_FielderObject[i].SetActive(false);
        }
        for (int i = 0; i < this.m_CatcherObject.Length; i++)
        {
            this.m_CatcherObject[i].SetActive(true);
        }
    }

    /// <summary>
    /// The face carrier's local position encodes three numbers: rounded X is the eyebrow, Y the eye
    /// and Z the mouth. For example, (-2.1, 3.0, 0.9) gives eyebrow -2, eye 3 and mouth 1.
    /// </summary>
    public void SetFaceData()
    {
        if (this.m_FaceNull == null)
        {
            return;
        }
        Vector3 vPos = this.m_FaceNull.transform.localPosition;

        var Eyebrow = Mathf.RoundToInt(vPos.x);
        var Eye = Mathf.RoundToInt(vPos.y);
        var Mouth = Mathf.RoundToInt(vPos.z);

        if (this.m_Eyebrow != Eyebrow && m_EyebrowObject != null)
        {
            // Only -1 and -2 change the eyebrows; any other value is still recorded below but
            // leaves both objects as they are.
            if (Eyebrow == -1)
            {
                this.m_EyebrowObject[0].SetActive(true);
                this.m_EyebrowObject[1].SetActive(false);
            }
            else if (Eyebrow == -2)
            {
                this.m_EyebrowObject[0].SetActive(false);
                this.m_EyebrowObject[1].SetActive(true);
            }
        }
        if (this.m_Eye != Eye && this.m_EyeObject != null)
        {
            var mainTexture = this.m_EyeObject.mainTexture;
            if (mainTexture != null)
            {
                string strTextureName = mainTexture.name;
                // Drops the last character of the current texture name and appends the number, so
                // a name ending in 1 becomes the same name ending in 3 when the eye is 3. The
                // result is then loaded from Resources.
                strTextureName = strTextureName.Remove(strTextureName.Length - 1);
                strTextureName = strTextureName + Eye.ToString();
                string path = "Texture/3DModel/Parts/Eye_difference/" + strTextureName;
                // If no texture is found, the material keeps its texture. The number is still
                // recorded below, so that value is not retried until the number changes.
                Texture2D texture = Resources.Load(path) as Texture2D;
                if (texture != null)
                {
                    this.m_EyeObject.mainTexture = texture;
                }
            }
        }
        // Same renaming and loading as the eye, but from the mouth texture folder.
        if (this.m_Mouth != Mouth && this.m_MouthObject != null)
        {
            var mainTexture = this.m_MouthObject.mainTexture;
            if (mainTexture != null)
            {
                string strTextureName = mainTexture.name;
                strTextureName = strTextureName.Remove(strTextureName.Length - 1);
                strTextureName = strTextureName + Mouth.ToString();
                string path = "Texture/3DModel/Parts/mouth_bifference/" + strTextureName;
                Texture2D texture = Resources.Load(path) as Texture2D;
                if (texture != null)
                {
                    this.m_MouthObject.mainTexture = texture;
                }
            }
        }

        // The numbers are recorded even when no object or texture changed, so each change is acted
        // on only once.
        this.m_Eyebrow = Eyebrow;
        this.m_Eye = Eye;
        this.m_Mouth = Mouth;
    }

    public bool GetLefty() { return this.m_bLefty; }

    public void SetLefty(bool _flag)
    {
        this.m_bLefty = _flag;
    }

    public int GetBody()
    {
        return this.m_Body;
    }

    public void SetBody(int _body)
    {
        this.m_Body = _body;
    }

    /// <summary>
    /// Mirrors the textures of four logo and hat materials. Without force_reverse, each material
    /// gets scale (-1,1) and offset (1,0) when the world X scale is negative, and identity
    /// otherwise. With force_reverse, each material flips on its own: scale (1,1) becomes (-1,1),
    /// any other scale becomes (1,1), and the offset toggles between (0,0) and (1,0).
    /// </summary>
    public void ReversalTexture( bool force_reverse = false )
    {
        var scale = Vector2.one;
        var offset = Vector2.zero;

        // lossyScale includes every parent's scale, so a negative X means the model is mirrored in
        // the world.
        if (0f > transform.lossyScale.x)
        {
            scale.x = -1;
            offset.x = 1;
        }

        UnityEngine.Events.UnityAction<string, string> invoke_action =
            (string fn_hierarchy_name, string shader_name) =>
            {
                var target_materials = transform
                    .FindChild(fn_hierarchy_name)
                    .GetMaterialsByShaderName(shader_name, false);
                if (null != target_materials)
                {
                    foreach (var target in target_materials)
                    {
                        // The Unity bool conversion also skips materials that have been destroyed.
                        if (!target)
                        {
                            continue;
                        }

                        target.mainTextureScale = force_reverse
                            ? (!(Vector2.one == target.mainTextureScale)) ? Vector2.one : new Vector2(-1, 1)
                            : scale;
                        target.mainTextureOffset = force_reverse
                            ? (!(Vector2.zero == target.mainTextureOffset)) ? Vector2.zero : new Vector2(1, 0)
                            : offset;
                    }
                }
            };
        //左胸ロゴ
        invoke_action("Root/body/F_logo", "MineTo/3D/透過/基本");
        //背中ロゴ
        invoke_action("Root/body/B_logo", "MineTo/3D/通常/基本");
        //正面帽子うさピー
        invoke_action("Root/Hip/Body/Chest/Neck/Face/hat/hat1", "MineTo/3D/透過/基本");
        //背面帽子うさピー
        invoke_action("Root/Hip/Body/Chest/Neck/Face/hat/hat2", "MineTo/3D/透過/基本");


    }

    /// <summary>
    /// Zeroes both hand angles and hides every active hand and glove part. The last active part
    /// found on each side is remembered as current; glove arrays are scanned after the hand array,
    /// so a glove wins on the left. The following SetLeftHandPart and SetRightHandPart calls read
    /// angle 0, take the default case and show those remembered parts again.
    /// </summary>
    public void InitObject() {
      this.m_LeftHand.transform.localEulerAngles = Vector3.zero;
      this.m_RightHand.transform.localEulerAngles = Vector3.zero;
  
      for (int i = 0; i < this.m_RightHandObject.Length; i++)
      {
        if (this.m_RightHandObject[i] != null)
        {
          if (this.m_RightHandObject[i].activeSelf)
          {
            this.m_DefaultRight = this.m_RightHandObject[i];
            this.m_RightHandObject[i].SetActive(false);
          }
        }
      }
      for (int i = 0; i < this.m_LeftHandObject.Length; i++)
      {
        if (this.m_LeftHandObject[i] != null)
        {
          if (this.m_LeftHandObject[i].activeSelf)
          {
            this.m_DefaultLeft = this.m_LeftHandObject[i];
            this.m_LeftHandObject[i].SetActive(false);
          }
        }
      }
      for (int i = 0; i < this.m_GlobeObject.Length; i++)
      {
        if (this.m_GlobeObject[i] != null)
        {
          if (this.m_GlobeObject[i].activeSelf)
          {
            this.m_DefaultLeft = this.m_GlobeObject[i];
            this.m_GlobeObject[i].SetActive(false);
          }
        }
      }
      for (int i = 0; i < this.m_CatcharGlobeObject.Length; i++)
      {
        if (this.m_CatcharGlobeObject[i] != null)
        {
          if (this.m_CatcharGlobeObject[i].activeSelf)
          {
            this.m_DefaultLeft = this.m_CatcharGlobeObject[i];
            this.m_CatcharGlobeObject[i].SetActive(false);
          }
        }
      }
  
      // These must run after the scans above so that m_DefaultLeft and m_DefaultRight hold the
      // parts to restore.
      this.SetLeftHandPart();
      this.SetRightHandPart();

      // Face setup runs only when a face carrier is assigned, which matches SetFaceData's own
      // early return.
      if (this.m_FaceNull != null)
      {
        // Resetting to -1 makes SetFaceData treat any other number as a change and apply it.
        this.m_Eye = -1;
        this.m_Eyebrow = -1;
        this.m_Mouth = -1;

        //目
        Transform trans = this.transform.FindChild("Root/Hip/Body/Chest/Neck/Face/Faith_nll/face_eye");
        // A SkinnedMeshRenderer is preferred, with a MeshRenderer as fallback. Renderer.material
        // returns an instance for this renderer, so texture changes affect only this character.
        SkinnedMeshRenderer skinnedRenderer = trans.GetComponent<SkinnedMeshRenderer>();
        if (skinnedRenderer != null)
        {
            this.m_EyeObject = skinnedRenderer.material;
        }
        else
        {
            MeshRenderer renderer = trans.GetComponent<MeshRenderer>();
            this.m_EyeObject = renderer.material;
        }

        //口
        trans = this.transform.FindChild("Root/Hip/Body/Chest/Neck/Face/Faith_nll/face_mouth");
        skinnedRenderer = trans.GetComponent<SkinnedMeshRenderer>();
        if (skinnedRenderer != null)
        {
          this.m_MouthObject = skinnedRenderer.material;
        }
        else
        {
          MeshRenderer renderer = trans.GetComponent<MeshRenderer>();
          this.m_MouthObject = renderer.material;
        }

        // Applies the current face numbers right away instead of waiting for the next LateUpdate.
        this.SetFaceData();
      }
    }
}
