/*
 * Builds player models from character parameters and places them under the two team parents during
 * loading. Load instantiates a base body prefab, applies face parts, the back number and four
 * pitching and batting motion steps. PreLoad calls it for nine batting slots per team, names each
 * model after its main position, and tags it with a cModelData holding the team parent and slot.
 * Uniforms and logo text are applied after all models exist. The change methods swap a scene model
 * for a freshly loaded one while keeping its stored slot. Awake must run before any load, because
 * Load and SetUniformData read m_ModelTexture.
 */
using UnityEngine;
using UnityEngine.UI;
using Library.Common;

/// ====================================================================
/// <summary>
/// ローディング画面でモデルをマップごとにロードするクラス
/// </summary>
public class cModelLoad : MonoBehaviour {
	#region フィールド
	/// <summary>
	/// This is team index 0 in the arrays built below; its children get the user uniform.
	/// </summary>
	[SerializeField]
	private GameObject m_MyTeamParent		= null;
	/// <summary>
	/// This is team index 1; its children get the opponent uniform and the logo render textures.
	/// </summary>
	[SerializeField]
	private GameObject m_EenmyTeamParent	= null;
	/// <summary>
	/// Indexed by the character's body value in PreBaseModelLoad.
	/// </summary>
	[SerializeField]
	private GameObject[] m_BaseModel		= null;
	/// <summary>
	/// Rows are read by motion index, and each row supplies the step1–step4 values for the four
	/// steps.
	/// </summary>
	[SerializeField]
	private cExcelData_MotionList m_PitcherMotionList;
	[SerializeField]
	private cExcelData_MotionList m_BatterMotionList;
	[SerializeField]
	private PlayMakerFSM m_PlayMaker		= null;
	/// <summary>
	/// Receives "TRANSITION" after a model change.
	/// </summary>
	[SerializeField]
	private PlayMakerFSM m_GameEvent		= null;
	[SerializeField]
	private cGameAssetBundleLoad m_GameAssetBundleLoad = null;
	/// <summary>
	/// Filled in Awake and supplies the skin, number, uniform-line and pants-line textures.
	/// </summary>
	private cModelTexture m_ModelTexture	= null;

	/// <summary>
	/// Has seven entries, the same count as the part indices Load iterates; empty strings mark
	/// slots with no path here.
	/// </summary>
	public static string[] m_LocalPath = new string[]{
		string.Empty,
		"Texture/3DModel/Parts/Eye_difference/eye_",
		"Texture/3DModel/Parts/eyebrows_difference/eyebrows_",
		string.Empty,
		string.Empty,
		"Texture/3DModel/Parts/mouth_bifference/mouth_",
		string.Empty,
	};

	/// <summary>
	/// Transform paths relative to a model's root, leading to the face and its parts.
	/// </summary>
	public static string[] ModelPath = new string[]{
		"Root/Hip/Body/Chest/Neck/Face",
		"Root/Hip/Body/Chest/Neck/Face/Faith_nll/face_eye",
		"Root/Hip/Body/Chest/Neck/Face/Faith_nll/mayu_0",
		"Root/Hip/Body/Chest/Neck/Face/Faith_nll/ear",
		"Root/Hip/Body/Chest/Neck/Face/Faith_nll/nose_nll",
		"Root/Hip/Body/Chest/Neck/Face/Faith_nll/face_mouth",
		"Root/Hip/Body/Chest/Neck/Face/Faith_nll/face",
	};

	/// <summary>
	/// Index 0 holds the user team's text and index 1 the opponent's, as SetLogData applies them.
	/// </summary>
	[SerializeField]
	private Text[] m_ChestLogo = null;
	[SerializeField]
	private Text[] m_HeadLogo = null;
	/// <summary>
	/// Only index 1 is read in this class; its render target becomes the opponent's chest logo, and
	/// m_HeadLogoCamera's becomes the hat logo.
	/// </summary>
	[SerializeField]
	private Camera[] m_ChestLogoCamera = null;
	[SerializeField]
	private Camera[] m_HeadLogoCamera = null;
	#endregion

	/// <summary>
	/// 必要な素材の読み込み
	/// </summary>
	void Awake() {
		m_ModelTexture	= Resources.Load<cModelTexture>( "Prefab/UI/ModelTexture" );
	}

	/// <summary>
	/// キャラ変更時の再ロード
	/// </summary>
	/// <param name="_param"></param>
	public void LoadChangeModel( int _team, cCharactorData.Parameta _param ) {
		// _team must be 0 for the user team or 1 for the enemy team.
		GameObject[] m_Obj = new GameObject[]{ m_MyTeamParent, m_EenmyTeamParent };

		GameObject m_ReturnObj = Load( _param );

		if( m_ReturnObj != null ) {
			// The name and the stored index -1 mark the model as a pending replacement. It is
			// placed beside the team parents under their shared parent, where ChangeModel looks
			// for it.
			m_ReturnObj.name = "ChangePlayer";
			cModelData data = m_ReturnObj.AddComponent<cModelData>();
			data.SetModelData( m_Obj[_team].transform.parent, -1 );

			m_ReturnObj.transform.SetParent( m_Obj[_team].transform.parent );
			m_ReturnObj.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// 変更したキャラの再ロード
	/// </summary>
	/// <param name="_position"></param>
	public int ChangeModel( int _team, cCharactorData.ePOSITION _position ) {
		GameObject[] m_Obj = new GameObject[]{ m_MyTeamParent, m_EenmyTeamParent };
		int m_Index = 0;

		if( _position == cCharactorData.ePOSITION.PITCHER ) {
			// The pitcher sits under the scene object UpScene/Pitcher rather than on the team
			// parent, so it is found there by name.
			GameObject m_TagetParent = GameObject.Find( "UpScene/Pitcher" );
			GameObject m_TagetObj = m_TagetParent.transform.Find( "Pitcher" ).gameObject;
			cModelData oldData = m_TagetObj.GetComponent<cModelData>();
			// The old model's stored slot is returned and given to the replacement, so it keeps
			// the same batting slot.
			m_Index = oldData.Batter;

			Transform m_ChangeTrans = m_Obj[_team].transform.parent.FindChild( "ChangePlayer" );
			// Without an earlier LoadChangeModel there is no ChangePlayer. In that case the old
			// model stays and its slot is still returned.
			if( m_ChangeTrans != null ) {
				Destroy( m_TagetObj );

				GameObject m_NewObj = m_Obj[_team].transform.parent.FindChild( "ChangePlayer" ).gameObject;
				m_NewObj.name = "Pitcher";
				cModelData newData = m_NewObj.GetComponent<cModelData>();
				newData.SetModelData( m_MyTeamParent.transform, m_Index );

				m_TagetParent.transform.localScale = Vector3.one;
				m_NewObj.transform.SetParent( m_TagetParent.transform );
				m_NewObj.transform.localPosition = Vector3.zero;

				SetUniformData( m_NewObj, 0 );

				cMotionHandControl control = m_NewObj.GetComponent<cMotionHandControl>();
				// Motion setup happens only if the model has cMotionHandControl. The animation is
				// then switched to pitcher mode and reset, and texture reversal follows the lefty
				// flag set in Load.
				if( control != null ) {
					control.SetPitcherObject();
					cModelAnimation anim = m_NewObj.GetComponent<cModelAnimation>();
					anim.SetPitcherFlag( true );
					anim.ResetAnimation();
					control.ReversalTexture( control.GetLefty() );
				}
			}
		} else {
			// Non-pitchers are looked up on the team parent by the enum member's name.
			GameObject m_TagetObj = m_Obj[_team].transform.Find( _position.ToString() ).gameObject;
			cModelData oldData = m_TagetObj.GetComponent<cModelData>();
			m_Index = oldData.Batter;

			Transform m_ChangeTrans = m_Obj[_team].transform.parent.FindChild( "ChangePlayer" );
			if( m_ChangeTrans != null ) {
				Destroy( m_TagetObj );
				
				GameObject m_NewObj = m_Obj[_team].transform.parent.FindChild( "ChangePlayer" ).gameObject;
				m_NewObj.name = _position.ToString();
				cModelData newData = m_NewObj.GetComponent<cModelData>();
				newData.SetModelData( m_MyTeamParent.transform, m_Index );
				
				m_NewObj.transform.SetParent( m_Obj[_team].transform );
				// The stored slot becomes the sibling index, so the replacement takes the old
				// model's lineup position.
				m_NewObj.transform.SetSiblingIndex( newData.Batter );
				m_NewObj.transform.localPosition = Vector3.zero;
				
				SetUniformData( m_NewObj, 0 );
			}

			// This is sent whether or not a replacement was found.
			m_GameEvent.SendEvent( "TRANSITION" );
		}

		return m_Index;
	}

	/// <summary>
	/// ゲームスロットにアクティブさせる
	/// </summary>
	public void PreLoad() {
		// An order's mainposition of 1–9 maps here by subtracting one, so 1 gives "Pitcher" and 9
		// gives "Right".
		string[] m_PositionName = new string[]{ "Pitcher", "Catcher", "First", "Second", "Third", "Short", "Left", "Center", "Right" };

		GameObject[] m_Obj = new GameObject[]{ m_MyTeamParent, m_EenmyTeamParent };

		// The gameTeamData index is the team index into m_Obj, and null teams are skipped.
		for( int team = 0; team < cGlobalData.gameTeamData.Length; team++ ) {
			if( cGlobalData.gameTeamData[team] == null ) { continue; }

			// Slot i (0–8) becomes the model's stored Batter index, which cModelChange later uses
			// to restore sibling order.
			for( int i = 0; i < 9; i++ ) {
				cCharactorData.Parameta param = cGlobalData.gameTeamData[team].GetOrderMemberToBatter( i );

				GameObject m_ReturnObj = Load( param );

				if( m_ReturnObj != null ) {
					cOrderFormData.Parameta order = cGlobalData.gameTeamData[team].GetOrderMemberToBatterFromOrder( i );
					if( order != null ) {
						m_ReturnObj.name = m_PositionName[order.mainposition - 1];

						cModelData data = m_ReturnObj.AddComponent<cModelData>();
						data.SetModelData( m_Obj[team].transform, i );

						m_ReturnObj.transform.SetParent( m_Obj[team].transform );
						m_ReturnObj.transform.localPosition = Vector3.zero;
					}
				}
			}
		}

		// Uniform and logo setup run after all models are parented, because SetUniformData walks
		// the team parents' children.
		if( m_GameAssetBundleLoad != null ) {
			m_GameAssetBundleLoad.LoadGameAssetBundle();
		}
		SetUniformData();
		SetLogData();
	}

	/// <summary>
	/// ユニフォームデータを設定する
	/// </summary>
	public void SetUniformData() {
		// Each child of the user parent gets team 0 and each child of the enemy parent gets team
		// 1; a missing parent is skipped.
		if( m_MyTeamParent != null ) {
			for( int i = 0; i < m_MyTeamParent.transform.childCount; i++ ) {
				GameObject obj = m_MyTeamParent.transform.GetChild( i ).gameObject;
				SetUniformData( obj, 0 );
			}
		}

		if( m_EenmyTeamParent != null ) {
			for( int i = 0; i < m_EenmyTeamParent.transform.childCount; i++ ) {
				GameObject obj = m_EenmyTeamParent.transform.GetChild( i ).gameObject;
				SetUniformData( obj, 1 );
			}
		}
	}

	/// <summary>
	/// ロゴデータを設定する
	/// </summary>
	public void SetLogData() {
		if( m_ChestLogo != null && m_HeadLogo != null ) {
			if( m_ChestLogo.Length >= 1 && m_HeadLogo.Length >= 1 ) {
				// Each team's texts are set only when both logo arrays reach that index.
				cUniformEdit.SetUniformTextData( cGlobalData.userUniform, m_HeadLogo[0], m_ChestLogo[0] );
			}
			if( m_ChestLogo.Length >= 2 && m_HeadLogo.Length >= 2 ) {
				cUniformEdit.SetUniformTextData( cGlobalData.opponentUniform, m_HeadLogo[1], m_ChestLogo[1] );
			}
		}
	}

	/// <summary>
	/// ユニフォームの設定
	/// </summary>
	/// <param name="_obj"></param>
	/// <param name="_team"></param>
	public void SetUniformData( GameObject _obj, int _team = 0 ) {
		// Team 0 gets the user uniform only. Any other value gets the opponent uniform and then
		// the logo textures below.
		if( _team == 0 ) {
			cUniformEdit.SetUniformData( cGlobalData.userUniform, _obj, m_ModelTexture.UniformLineTexture, m_ModelTexture.PantsLineTexture );
		} else {
			cUniformEdit.SetUniformData( cGlobalData.opponentUniform, _obj, m_ModelTexture.UniformLineTexture, m_ModelTexture.PantsLineTexture );

			Material[] m_Mat = null;
			// Chest logo material 0, hat1 material 2 and hat2 material 1 take camera 1's render
			// texture. Each assignment is skipped when there is no second camera.
			m_Mat = _obj.transform.FindChild( "Root/body/F_logo" ).GetComponent<Renderer>().materials;
			if( m_Mat != null ) {
				if( m_ChestLogoCamera != null && m_ChestLogoCamera.Length > 1 ) {
					m_Mat[0].mainTexture = m_ChestLogoCamera[1].targetTexture;
				}
			}
			m_Mat = _obj.transform.FindChild( "Root/Hip/Body/Chest/Neck/Face/hat/hat1" ).GetComponent<Renderer>().materials;
			if( m_Mat != null ) {
				if( m_HeadLogoCamera != null && m_HeadLogoCamera.Length > 1 ) {
					m_Mat[2].mainTexture = m_HeadLogoCamera[1].targetTexture;
				}
			}
			m_Mat = _obj.transform.FindChild( "Root/Hip/Body/Chest/Neck/Face/hat/hat2" ).GetComponent<Renderer>().materials;
			if( m_Mat != null ) {
				if( m_HeadLogoCamera != null && m_HeadLogoCamera.Length > 1 ) {
					m_Mat[1].mainTexture = m_HeadLogoCamera[1].targetTexture;
				}
			}
		}
	}

	/// <summary>
	/// 実際にロードする
	/// </summary>
	/// <param name="_param"></param>
	public GameObject Load( cCharactorData.Parameta _param ) {
		GameObject m_ReturnObj	= null;
		// Only the array's Length is used here: seven passes, each giving a part index to
		// cUnitEdit.SetModelParts.
		int[] meche	= new int[]{
			_param.hair,
			_param.eye,
			_param.eyebro,
			_param.ear,
			_param.nose,
			_param.mouth,
			_param.skin
		};

		m_ReturnObj = PreBaseModelLoad( _param.body );

		cMotionHandControl m_MotionControl = m_ReturnObj.GetComponent<cMotionHandControl>();
		if( m_MotionControl != null ) {
			// Any nonzero pittingdominant is treated as left-handed.
			m_MotionControl.SetLefty( _param.pittingdominant != 0 );
			m_MotionControl.SetBody( _param.body );
		}

		// アイテムの取得
		for( int i = 0; i < meche.Length; i++ ) {
			cUnitEdit.SetModelParts( _param, i, m_ReturnObj, m_ModelTexture.SkinTexture );
		}

		// ナンバーの変更
		Material[] m_Mat = null;
		// Material 0 of the back logo shows the uniform number.
		m_Mat = m_ReturnObj.transform.FindChild( "Root/body/B_logo" ).GetComponent<Renderer>().materials;
		if( m_Mat != null ) {
			this.SetUniformNumber( _param.number, m_Mat[0] );
		}

		cModelAnimation modelAnimation = m_ReturnObj.GetComponent<cModelAnimation>();
		if( modelAnimation != null ) {
			// ピッチャーの投球モーション
			if( _param.pitchingmotion.Length != 0 && m_PitcherMotionList != null && m_PitcherMotionList.param != null ) {
				int m_motion_num = 0;

				m_motion_num = this.GetPitcherMositonIndexForParam( _param.pitchingmotion[0] );
				if( m_PitcherMotionList.param.Count > m_motion_num && m_motion_num >= 0 ) {
					modelAnimation.SetPitcherMotion( 0, m_PitcherMotionList.param[ m_motion_num ].step1 );
				} else {
					modelAnimation.SetPitcherMotion( 0, m_PitcherMotionList.param[ 0 ].step1 );
				}
				m_motion_num = this.GetPitcherMositonIndexForParam( _param.pitchingmotion[1] );
				if (m_PitcherMotionList.param.Count > m_motion_num && m_motion_num >= 0 ) {
					modelAnimation.SetPitcherMotion( 1, m_PitcherMotionList.param[ m_motion_num ].step2 );
				} else {
					modelAnimation.SetPitcherMotion( 1, m_PitcherMotionList.param[ 0 ].step2 );
				}
				m_motion_num = this.GetPitcherMositonIndexForParam( _param.pitchingmotion[2] );
				if( m_PitcherMotionList.param.Count > m_motion_num && m_motion_num >= 0 ) {
					modelAnimation.SetPitcherMotion( 2, m_PitcherMotionList.param[ m_motion_num ].step3 );
				} else {
					modelAnimation.SetPitcherMotion( 2, m_PitcherMotionList.param[ 0 ].step3 );
				}
				m_motion_num = this.GetPitcherMositonIndexForParam( _param.pitchingmotion[3] );
				if( m_PitcherMotionList.param.Count > m_motion_num && m_motion_num >= 0 ) {
					modelAnimation.SetPitcherMotion( 3, m_PitcherMotionList.param[ m_motion_num ].step4 );
				} else {
					modelAnimation.SetPitcherMotion( 3, m_PitcherMotionList.param[ 0 ].step4 );
				}
			}

			// バッターのアクションモーション
			if( _param.battingmotion.Length != 0 && m_BatterMotionList != null && m_BatterMotionList.param != null ) {
				int m_motion_num = 0;

				m_motion_num = this.GetBatterMositonIndexForParam( _param.battingmotion[0] );
				if( m_BatterMotionList.param.Count > m_motion_num && m_motion_num >= 0 ) {
					modelAnimation.SetBattingMotion( 0, m_BatterMotionList.param[ m_motion_num ].step1 );
				} else {
					modelAnimation.SetBattingMotion( 0, m_BatterMotionList.param[ 0 ].step1 );
				}
				m_motion_num = this.GetBatterMositonIndexForParam( _param.battingmotion[1] );
				if( m_BatterMotionList.param.Count > m_motion_num && m_motion_num >= 0 ) {
					modelAnimation.SetBattingMotion( 1, m_BatterMotionList.param[ m_motion_num ].step2 );
				} else {
					modelAnimation.SetBattingMotion( 1, m_BatterMotionList.param[ 0 ].step2 );
				}
				m_motion_num = this.GetBatterMositonIndexForParam( _param.battingmotion[2] );
				if( m_BatterMotionList.param.Count > m_motion_num && m_motion_num >= 0 ) {
					modelAnimation.SetBattingMotion( 2, m_BatterMotionList.param[ m_motion_num ].step3 );
				} else {
					modelAnimation.SetBattingMotion( 2, m_BatterMotionList.param[ 0 ].step3 );
				}
				m_motion_num = this.GetBatterMositonIndexForParam( _param.battingmotion[3] );
				if( m_BatterMotionList.param.Count > m_motion_num && m_motion_num >= 0 ) {
					modelAnimation.SetBattingMotion( 3, m_BatterMotionList.param[ m_motion_num ].step4 );
				} else {
					modelAnimation.SetBattingMotion( 3, m_BatterMotionList.param[ 0 ].step4 );
				}
			}
		}

		telvarenUtility.ReattachRendererShader( m_ReturnObj, true, true );
		return m_ReturnObj;
	}

	/// <summary>
	/// ピッチャーモーションのリストからインデックスデータを取る
	/// </summary>
	/// <returns>ピッチャーモーションのリストから指定したIDから対応するインデックスデータを返す</returns>
	/// <param name="motion_num">ピッチャーモーションデータから取り出したID</param>
	public int GetPitcherMositonIndexForParam( int motion_num )
	{
		// Values of 1000 and above lose 1000, lower values pass through, and negatives become 0:
		// 1004 gives 4, 12 gives 12 and -5 gives 0. There is no upper bound here; Load checks the
		// result against the list size.
		int type = 0;
		if (motion_num >= 1000)
        {
			type = motion_num - 1000;
		}
		else
        {
			type = motion_num;
		}

		if (type < 0)
        {
			type = 0;
		}
		return type;
	}

    /// <summary>
    /// バッターモーションのリストからインデックスデータを取る
    /// </summary>
    /// <returns>バッターモーションのリストから指定したIDから対応するインデックスデータを返す</returns>
    /// <param name="motion_num">バッターモーションデータから取り出したID</param>
    public int GetBatterMositonIndexForParam(int motion_num)
    {
        // The same mapping uses 2000: 2007 gives 7 and 1500 gives 1500.
        int type = 0;
        if (motion_num >= 2000)
        {
            type = motion_num - 2000;
        }
        else
        {
            type = motion_num;
        }
        
        if(type < 0)
        {
            type = 0;
        }
        return type;
    }

	/// <summary>
	/// 素体のプレロード
	/// </summary>
	/// <param name="_body"></param>
	/// <returns></returns>
	public GameObject PreBaseModelLoad( int _body ) {
		GameObject m_ReturnObj = null;

		// _body must be a valid index into m_BaseModel. The clone comes back unparented, and
		// callers attach cModelData themselves.
		m_ReturnObj = (GameObject)GameObject.Instantiate( m_BaseModel[_body] );

		return m_ReturnObj;
	}

	/// <summary>
	/// ピッチャーを変更する
	/// </summary>
	/// <param name="_param"></param>
	public void ChangePlayerModelLoadPitcher( cCharactorData.Parameta _param, bool _myteam ) {
		// Only the user's team is handled; passing false does nothing.
		if( _myteam ) {
			GameObject m_Parent		= GameObject.Find( "UpScene/Pitcher" );
			GameObject m_PlayerObj	= m_Parent.transform.Find("Pitcher").gameObject;
			cModelData oldData		= m_PlayerObj.GetComponent<cModelData>();
			int m_Index				= oldData.Batter;

			Destroy( m_PlayerObj );

			GameObject m_NewObj = Load( _param );
			m_NewObj.name = "Pitcher";
			// Load adds no cModelData, so one is added here with the old slot.
			cModelData newData = m_NewObj.AddComponent<cModelData>();
			newData.SetModelData( m_MyTeamParent.transform, m_Index );

			m_Parent.transform.localScale	= Vector3.one;
			m_NewObj.transform.SetParent( m_Parent.transform );
			m_NewObj.transform.localPosition = Vector3.zero;

			SetUniformData( m_NewObj, 0 );

			m_GameEvent.SendEvent( "TRANSITION" );
		}
	}

	/// <summary>
	/// バッターを変更する
	/// </summary>
	/// <param name="_param"></param>
	public void ChangePlayerModelLoadBatter( cCharactorData.Parameta _param, bool _myteam ) {
		if( _myteam ) {
			// The current batter is child 0 of BatterPosition, and its name is carried over to the
			// replacement.
			GameObject m_Parent		= GameObject.Find( "UpScene/Batter/BatterPosition" );
			GameObject m_PlayerObj	= m_Parent.transform.GetChild(0).gameObject;
			string name				= m_PlayerObj.name;
			cModelData oldData		= m_PlayerObj.GetComponent<cModelData>();
			int m_Index				= oldData.Batter;

			Destroy( m_PlayerObj );

			GameObject m_NewObj = Load( _param );
			m_NewObj.name = name;
			cModelData newData = m_NewObj.AddComponent<cModelData>();
			newData.SetModelData( m_MyTeamParent.transform, m_Index );

			m_Parent.transform.localScale	= Vector3.one;
			m_NewObj.transform.SetParent( m_Parent.transform );
			m_NewObj.transform.localPosition = Vector3.zero;

			SetUniformData( m_NewObj, 0 );

			m_GameEvent.SendEvent( "TRANSITION" );
		}
	}

	/// <summary>
	/// スキンテクスチャを変更する
	/// </summary>
	/// <param name="_go"></param>
	/// <param name="_texture"></param>
	public static void SetSkinTexture( GameObject _go, Texture2D _texture ) {
		// Passing true includes renderers on inactive children.
		Renderer[] renderers= _go.GetComponentsInChildren<Renderer>(true);
		foreach( Renderer renderer in renderers ) {
			if( renderer && renderer.materials != null ) {
				foreach( Material material in renderer.materials ) {
					if( material && material.shader ) {
						// The " (Instance)" suffix is stripped from instanced material names so
						// the comparison matches "face_mt".
						var materialName = material.name.Replace( " (Instance)", string.Empty );
						if( materialName == "face_mt" )
						{ material.mainTexture = _texture; } else if( materialName == "face_mt") {
							material.mainTexture = _texture;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// ユニフォームのナンバーを変更する
	/// </summary>
	/// <param name="_num"></param>
	public void SetUniformNumber( int _num, Material _mat ) {
		// The number is clamped so 0 becomes 1 and anything over 18 becomes 18; number n then uses
		// NumberTexture[n-1]. For example, 25 becomes 18, which uses entry 17.
		if( _num == 0 ) {
			_num = 1;
		} else if( _num > 18 ) {
			_num = 18;
		}

		_mat.mainTexture = m_ModelTexture.NumberTexture[_num-1];
	}

	public void SetLogDataShousai() {
		// Works on the result of Clone with both logo strings emptied, and applies it to the first
		// head and chest texts.
		cUniformEdit.EditStatus m_UniformData = cGlobalData.userUniform.Clone();
		m_UniformData.headLogo = string.Empty;
		m_UniformData.chestLogo = string.Empty;

		if( m_HeadLogo != null && m_ChestLogo != null ) {
			if( m_HeadLogo.Length >= 1 && m_ChestLogo.Length >= 1 ) {
				cUniformEdit.SetUniformTextData( m_UniformData, m_HeadLogo[0], m_ChestLogo[0] );
			}
		}
	}
}
