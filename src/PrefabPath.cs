/// <summary>
/// プレハブのファイルへのパス
/// </summary>
public static class PrefabPath
{
	/// <summary>
	/// FontTexture/ks_shi_moj_d001 1
	/// </summary>
	public const string FontTexture_ks_shi_moj_d0011 = "FontTexture/ks_shi_moj_d001 1";

	/// <summary>
	/// FontTexture/ks_shi_moj_d001
	/// </summary>
	public const string FontTexture_ks_shi_moj_d001 = "FontTexture/ks_shi_moj_d001";

	/// <summary>
	/// Prefab/Audio/BGM/bgm1
	/// </summary>
	public const string Prefab_Audio_BGM_bgm1 = "Prefab/Audio/BGM/bgm1";

	/// <summary>
	/// Prefab/Audio/SE/se1
	/// </summary>
	public const string Prefab_Audio_SE_se1 = "Prefab/Audio/SE/se1";

	/// <summary>
	/// Prefab/Audio/SE/se2
	/// </summary>
	public const string Prefab_Audio_SE_se2 = "Prefab/Audio/SE/se2";

	/// <summary>
	/// Prefab/Audio/Voice/v1
	/// </summary>
	public const string Prefab_Audio_Voice_v1 = "Prefab/Audio/Voice/v1";

	/// <summary>
	/// Prefab/UI/Button
	/// </summary>
	public const string Prefab_UI_Button = "Prefab/UI/Button";

	/// <summary>
	/// Prefab/UI/ButtonBase
	/// </summary>
	public const string Prefab_UI_ButtonBase = "Prefab/UI/ButtonBase";

	/// <summary>
	/// Prefab/UI/PlayerPlate
	/// プレイヤー情報のプレート
	/// </summary>
	public const string Prefab_UI_PlayerPlate = "Prefab/UI/PlayerPlate";

	/// <summary>
	/// Prefab/UI/PopupControllerObj
	/// </summary>
	public const string Prefab_UI_PopupControllerObj = "Prefab/UI/PopupControllerObj";

	/// <summary>
	/// Prefab/UI/StatusWindow
	/// </summary>
	public const string Prefab_UI_StatusWindow = "Prefab/UI/StatusWindow";

	/// <summary>
	/// Prefab/UI/TapEffect
	/// </summary>
	public const string Prefab_UI_TapEffect = "Prefab/UI/TapEffect";

	/// <summary>
	/// Prefab/UI/TrainingResultPlate
	/// 育成結果のプレート
	/// </summary>
	public const string Prefab_UI_TrainingResultPlate = "Prefab/UI/TrainingResultPlate";

	/// <summary>
	/// Prefab/UI/Scroll/HorizonAlignment
	/// </summary>
	public const string Prefab_UI_Scroll_HorizonAlignment = "Prefab/UI/Scroll/HorizonAlignment";

	/// <summary>
	/// Prefab/UI/Scroll/HorizontalInfinityList_Masked
	/// </summary>
	public const string Prefab_UI_Scroll_HorizontalInfinityList_Masked = "Prefab/UI/Scroll/HorizontalInfinityList_Masked";

	/// <summary>
	/// Prefab/UI/Scroll/HorizontalInfinitySnapList_Masked
	/// </summary>
	public const string Prefab_UI_Scroll_HorizontalInfinitySnapList_Masked = "Prefab/UI/Scroll/HorizontalInfinitySnapList_Masked";

	/// <summary>
	/// Prefab/UI/Scroll/HorizontalList_Masked
	/// </summary>
	public const string Prefab_UI_Scroll_HorizontalList_Masked = "Prefab/UI/Scroll/HorizontalList_Masked";

	/// <summary>
	/// Prefab/UI/Scroll/HorizontalSnapList_Masked
	/// </summary>
	public const string Prefab_UI_Scroll_HorizontalSnapList_Masked = "Prefab/UI/Scroll/HorizontalSnapList_Masked";

	/// <summary>
	/// Prefab/UI/Scroll/VerticalAlignment
	/// </summary>
	public const string Prefab_UI_Scroll_VerticalAlignment = "Prefab/UI/Scroll/VerticalAlignment";

	/// <summary>
	/// Prefab/UI/Scroll/VerticalInfinityList_Masked
	/// </summary>
	public const string Prefab_UI_Scroll_VerticalInfinityList_Masked = "Prefab/UI/Scroll/VerticalInfinityList_Masked";

	/// <summary>
	/// Prefab/UI/Scroll/VerticalInfinitySnapList_Masked
	/// </summary>
	public const string Prefab_UI_Scroll_VerticalInfinitySnapList_Masked = "Prefab/UI/Scroll/VerticalInfinitySnapList_Masked";

	/// <summary>
	/// Prefab/UI/Scroll/VerticalList_Masked
	/// </summary>
	public const string Prefab_UI_Scroll_VerticalList_Masked = "Prefab/UI/Scroll/VerticalList_Masked";

	/// <summary>
	/// Prefab/UI/Scroll/VerticalSnapList_Masked
	/// </summary>
	public const string Prefab_UI_Scroll_VerticalSnapList_Masked = "Prefab/UI/Scroll/VerticalSnapList_Masked";

	/// <summary>
	/// SceneData/ks_shi_Sand cloud
	/// </summary>
	public const string SceneData_ks_shi_Sandcloud = "SceneData/ks_shi_Sand cloud";

	/// <summary>
	/// SceneData/ks_shi_shutyusen
	/// </summary>
	public const string SceneData_ks_shi_shutyusen = "SceneData/ks_shi_shutyusen";

	/// <summary>
	/// SceneData/Scene_10001
	/// </summary>
	public const string SceneData_Scene_10001 = "SceneData/Scene_10001";

	/// <summary>
	/// SceneData/Scene_10002
	/// </summary>
	public const string SceneData_Scene_10002 = "SceneData/Scene_10002";

	/// <summary>
	/// SceneData/ks_bsk_cam/ks_bsk_k001_cam
	/// </summary>
	public const string SceneData_ks_bsk_cam_ks_bsk_k001_cam = "SceneData/ks_bsk_cam/ks_bsk_k001_cam";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k003
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k003 = "SceneData/ks_clg/ks_clg_k003";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k006
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k006 = "SceneData/ks_clg/ks_clg_k006";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k007
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k007 = "SceneData/ks_clg/ks_clg_k007";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k010
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k010 = "SceneData/ks_clg/ks_clg_k010";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k016
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k016 = "SceneData/ks_clg/ks_clg_k016";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k018
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k018 = "SceneData/ks_clg/ks_clg_k018";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k019
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k019 = "SceneData/ks_clg/ks_clg_k019";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k022
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k022 = "SceneData/ks_clg/ks_clg_k022";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k030
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k030 = "SceneData/ks_clg/ks_clg_k030";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k031
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k031 = "SceneData/ks_clg/ks_clg_k031";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k036
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k036 = "SceneData/ks_clg/ks_clg_k036";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k037
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k037 = "SceneData/ks_clg/ks_clg_k037";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k038
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k038 = "SceneData/ks_clg/ks_clg_k038";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k039
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k039 = "SceneData/ks_clg/ks_clg_k039";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k040
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k040 = "SceneData/ks_clg/ks_clg_k040";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k041
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k041 = "SceneData/ks_clg/ks_clg_k041";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k042
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k042 = "SceneData/ks_clg/ks_clg_k042";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k057
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k057 = "SceneData/ks_clg/ks_clg_k057";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k058
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k058 = "SceneData/ks_clg/ks_clg_k058";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k063
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k063 = "SceneData/ks_clg/ks_clg_k063";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k064
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k064 = "SceneData/ks_clg/ks_clg_k064";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k065
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k065 = "SceneData/ks_clg/ks_clg_k065";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k066
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k066 = "SceneData/ks_clg/ks_clg_k066";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k067
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k067 = "SceneData/ks_clg/ks_clg_k067";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k080
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k080 = "SceneData/ks_clg/ks_clg_k080";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k081
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k081 = "SceneData/ks_clg/ks_clg_k081";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k082
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k082 = "SceneData/ks_clg/ks_clg_k082";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k083
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k083 = "SceneData/ks_clg/ks_clg_k083";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k130
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k130 = "SceneData/ks_clg/ks_clg_k130";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k138
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k138 = "SceneData/ks_clg/ks_clg_k138";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k157
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k157 = "SceneData/ks_clg/ks_clg_k157";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k163
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k163 = "SceneData/ks_clg/ks_clg_k163";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k164
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k164 = "SceneData/ks_clg/ks_clg_k164";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k165
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k165 = "SceneData/ks_clg/ks_clg_k165";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k166
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k166 = "SceneData/ks_clg/ks_clg_k166";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k167
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k167 = "SceneData/ks_clg/ks_clg_k167";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k257
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k257 = "SceneData/ks_clg/ks_clg_k257";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k263
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k263 = "SceneData/ks_clg/ks_clg_k263";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k357
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k357 = "SceneData/ks_clg/ks_clg_k357";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k363
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k363 = "SceneData/ks_clg/ks_clg_k363";

	/// <summary>
	/// SceneData/ks_clg/ks_clg_k463
	/// </summary>
	public const string SceneData_ks_clg_ks_clg_k463 = "SceneData/ks_clg/ks_clg_k463";

	/// <summary>
	/// SceneData/ks_cut/ks_cut_r002
	/// </summary>
	public const string SceneData_ks_cut_ks_cut_r002 = "SceneData/ks_cut/ks_cut_r002";

	/// <summary>
	/// SceneData/ks_psk_b/ks_psk_k001_b
	/// </summary>
	public const string SceneData_ks_psk_b_ks_psk_k001_b = "SceneData/ks_psk_b/ks_psk_k001_b";

	/// <summary>
	/// SceneData/ks_psk_cam/ks_psk_k001_cam
	/// </summary>
	public const string SceneData_ks_psk_cam_ks_psk_k001_cam = "SceneData/ks_psk_cam/ks_psk_k001_cam";

	/// <summary>
	/// SceneData/Test/FBX_test3 1
	/// </summary>
	public const string SceneData_Test_FBX_test31 = "SceneData/Test/FBX_test3 1";

	/// <summary>
	/// SceneData/Test/FBX_test3
	/// </summary>
	public const string SceneData_Test_FBX_test3 = "SceneData/Test/FBX_test3";

	/// <summary>
	/// Sound/Prefab/BGM_001(Loop_3)
	/// </summary>
	public const string Sound_Prefab_BGM_001Loop_3 = "Sound/Prefab/BGM_001(Loop_3)";

	/// <summary>
	/// Sound/Prefab/BGM_001
	/// </summary>
	public const string Sound_Prefab_BGM_001 = "Sound/Prefab/BGM_001";

	/// <summary>
	/// Sound/Prefab/BGM_002(Loop_3)
	/// </summary>
	public const string Sound_Prefab_BGM_002Loop_3 = "Sound/Prefab/BGM_002(Loop_3)";

	/// <summary>
	/// Sound/Prefab/BGM_002
	/// </summary>
	public const string Sound_Prefab_BGM_002 = "Sound/Prefab/BGM_002";

	/// <summary>
	/// Sound/Prefab/BGM_005
	/// </summary>
	public const string Sound_Prefab_BGM_005 = "Sound/Prefab/BGM_005";

	/// <summary>
	/// Sound/Prefab/BGM_005_loop3
	/// </summary>
	public const string Sound_Prefab_BGM_005Loop_3 = "Sound/Prefab/BGM_005_loop3";

	/// <summary>
	/// Sound/Prefab/BGM_006
	/// </summary>
	public const string Sound_Prefab_BGM_006 = "Sound/Prefab/BGM_006";

	/// <summary>
	/// Sound/Prefab/BGM_007
	/// </summary>
	public const string Sound_Prefab_BGM_007 = "Sound/Prefab/BGM_007";

	/// <summary>
	/// Sound/Prefab/BGM_008
	/// </summary>
	public const string Sound_Prefab_BGM_008 = "Sound/Prefab/BGM_008";

	/// <summary>
	/// Sound/Prefab/BGM_009
	/// </summary>
	public const string Sound_Prefab_BGM_009 = "Sound/Prefab/BGM_009";

	/// <summary>
	/// Sound/Prefab/BGM_010
	/// </summary>
	public const string Sound_Prefab_BGM_010 = "Sound/Prefab/BGM_010";

	/// <summary>
	/// Sound/Prefab/BGM_011
	/// </summary>
	public const string Sound_Prefab_BGM_011 = "Sound/Prefab/BGM_011";

	/// <summary>
	/// Sound/Prefab/BGM_012
	/// </summary>
	public const string Sound_Prefab_BGM_012 = "Sound/Prefab/BGM_012";

	/// <summary>
	/// Sound/Prefab/BGM_016_loop3
	/// </summary>
	public const string Sound_Prefab_BGM_016_loop3 = "Sound/Prefab/BGM_016_loop3";

	/// <summary>
	/// Sound/Prefab/BGM_017
	/// </summary>
	public const string Sound_Prefab_BGM_017 = "Sound/Prefab/BGM_017";

	/// <summary>
	/// Sound/Prefab/BGM_018
	/// </summary>
	public const string Sound_Prefab_BGM_018 = "Sound/Prefab/BGM_018";

	/// <summary>
	/// Sound/Prefab/BGM_019
	/// </summary>
	public const string Sound_Prefab_BGM_019 = "Sound/Prefab/BGM_019";

	/// <summary>
	/// Sound/Prefab/BGM_031
	/// </summary>
	public const string Sound_Prefab_BGM_031 = "Sound/Prefab/BGM_031";

	/// <summary>
	/// Sound/Prefab/BGM_032
	/// </summary>
	public const string Sound_Prefab_BGM_032 = "Sound/Prefab/BGM_032";

	/// <summary>
	/// Sound/Prefab/BGM_033
	/// </summary>
	public const string Sound_Prefab_BGM_033 = "Sound/Prefab/BGM_033";

	/// <summary>
	/// Sound/Prefab/JIN_003
	/// </summary>
	public const string Sound_Prefab_JIN_003 = "Sound/Prefab/JIN_003";

	/// <summary>
	/// Sound/Prefab/JIN_004
	/// </summary>
	public const string Sound_Prefab_JIN_004 = "Sound/Prefab/JIN_004";

	/// <summary>
	/// Sound/Prefab/JIN_013
	/// </summary>
	public const string Sound_Prefab_JIN_013 = "Sound/Prefab/JIN_013";

	/// <summary>
	/// Sound/Prefab/JIN_014
	/// </summary>
	public const string Sound_Prefab_JIN_014 = "Sound/Prefab/JIN_014";

	/// <summary>
	/// Sound/Prefab/JIN_015
	/// </summary>
	public const string Sound_Prefab_JIN_015 = "Sound/Prefab/JIN_015";

	/// <summary>
	/// Sound/Prefab/JIN_020_intro
	/// </summary>
	public const string Sound_Prefab_JIN_020_intro = "Sound/Prefab/JIN_020_intro";

	/// <summary>
	/// Sound/Prefab/JIN_020_loop3
	/// </summary>
	public const string Sound_Prefab_JIN_020_loop = "Sound/Prefab/JIN_020_loop3";

	/// <summary>
	/// Sound/Prefab/JIN_021
	/// </summary>
	public const string Sound_Prefab_JIN_021 = "Sound/Prefab/JIN_021";

	/// <summary>
	/// Sound/Prefab/JIN_022
	/// </summary>
	public const string Sound_Prefab_JIN_022 = "Sound/Prefab/JIN_022";

	/// <summary>
	/// Sound/Prefab/JIN_023
	/// </summary>
	public const string Sound_Prefab_JIN_023 = "Sound/Prefab/JIN_023";

	/// <summary>
	/// Sound/Prefab/JIN_024
	/// </summary>
	public const string Sound_Prefab_JIN_024 = "Sound/Prefab/JIN_024";

	/// <summary>
	/// Sound/Prefab/JIN_025
	/// </summary>
	public const string Sound_Prefab_JIN_025 = "Sound/Prefab/JIN_025";

	/// <summary>
	/// Sound/Prefab/JIN_026
	/// </summary>
	public const string Sound_Prefab_JIN_026 = "Sound/Prefab/JIN_026";

	/// <summary>
	/// Sound/Prefab/JIN_027
	/// </summary>
	public const string Sound_Prefab_JIN_027 = "Sound/Prefab/JIN_027";

	/// <summary>
	/// Sound/Prefab/JIN_028
	/// </summary>
	public const string Sound_Prefab_JIN_028 = "Sound/Prefab/JIN_028";

	/// <summary>
	/// Sound/Prefab/JIN_029
	/// </summary>
	public const string Sound_Prefab_JIN_029 = "Sound/Prefab/JIN_029";

	/// <summary>
	/// Sound/Prefab/JIN_030
	/// </summary>
	public const string Sound_Prefab_JIN_030 = "Sound/Prefab/JIN_030";

	/// <summary>
	/// Sound/Prefab/SE_001
	/// </summary>
	public const string Sound_Prefab_SE_001 = "Sound/Prefab/SE_001";

	/// <summary>
	/// Sound/Prefab/SE_002
	/// </summary>
	public const string Sound_Prefab_SE_002 = "Sound/Prefab/SE_002";

	/// <summary>
	/// Sound/Prefab/SE_003
	/// </summary>
	public const string Sound_Prefab_SE_003 = "Sound/Prefab/SE_003";

	/// <summary>
	/// Sound/Prefab/SE_004
	/// </summary>
	public const string Sound_Prefab_SE_004 = "Sound/Prefab/SE_004";

	/// <summary>
	/// Sound/Prefab/SE_005
	/// </summary>
	public const string Sound_Prefab_SE_005 = "Sound/Prefab/SE_005";

	/// <summary>
	/// Sound/Prefab/SE_006
	/// </summary>
	public const string Sound_Prefab_SE_006 = "Sound/Prefab/SE_006";

	/// <summary>
	/// Sound/Prefab/SE_007
	/// </summary>
	public const string Sound_Prefab_SE_007 = "Sound/Prefab/SE_007";

	/// <summary>
	/// Sound/Prefab/SE_008
	/// </summary>
	public const string Sound_Prefab_SE_008 = "Sound/Prefab/SE_008";

	/// <summary>
	/// Sound/Prefab/SE_009
	/// </summary>
	public const string Sound_Prefab_SE_009 = "Sound/Prefab/SE_009";

	/// <summary>
	/// Sound/Prefab/SE_010
	/// </summary>
	public const string Sound_Prefab_SE_010 = "Sound/Prefab/SE_010";

	/// <summary>
	/// Sound/Prefab/SE_011
	/// </summary>
	public const string Sound_Prefab_SE_011 = "Sound/Prefab/SE_011";

	/// <summary>
	/// Sound/Prefab/SE_012
	/// </summary>
	public const string Sound_Prefab_SE_012 = "Sound/Prefab/SE_012";

	/// <summary>
	/// Sound/Prefab/SE_013
	/// </summary>
	public const string Sound_Prefab_SE_013 = "Sound/Prefab/SE_013";

	/// <summary>
	/// Sound/Prefab/SE_014
	/// </summary>
	public const string Sound_Prefab_SE_014 = "Sound/Prefab/SE_014";

	/// <summary>
	/// Sound/Prefab/SE_015
	/// </summary>
	public const string Sound_Prefab_SE_015 = "Sound/Prefab/SE_015";

	/// <summary>
	/// Sound/Prefab/SE_016
	/// </summary>
	public const string Sound_Prefab_SE_016 = "Sound/Prefab/SE_016";

	/// <summary>
	/// Sound/Prefab/SE_017
	/// </summary>
	public const string Sound_Prefab_SE_017 = "Sound/Prefab/SE_017";

	/// <summary>
	/// Sound/Prefab/SE_018
	/// </summary>
	public const string Sound_Prefab_SE_018 = "Sound/Prefab/SE_018";

	/// <summary>
	/// Sound/Prefab/SE_019
	/// </summary>
	public const string Sound_Prefab_SE_019 = "Sound/Prefab/SE_019";

	/// <summary>
	/// Sound/Prefab/SE_020
	/// </summary>
	public const string Sound_Prefab_SE_020 = "Sound/Prefab/SE_020";

	/// <summary>
	/// Sound/Prefab/SE_021
	/// </summary>
	public const string Sound_Prefab_SE_021 = "Sound/Prefab/SE_021";

	/// <summary>
	/// Sound/Prefab/SE_022
	/// </summary>
	public const string Sound_Prefab_SE_022 = "Sound/Prefab/SE_022";

	/// <summary>
	/// Sound/Prefab/SE_023
	/// </summary>
	public const string Sound_Prefab_SE_023 = "Sound/Prefab/SE_023";

	/// <summary>
	/// Sound/Prefab/SE_024
	/// </summary>
	public const string Sound_Prefab_SE_024 = "Sound/Prefab/SE_024";

	/// <summary>
	/// Sound/Prefab/SE_025
	/// </summary>
	public const string Sound_Prefab_SE_025 = "Sound/Prefab/SE_025";

	/// <summary>
	/// Sound/Prefab/SE_026
	/// </summary>
	public const string Sound_Prefab_SE_026 = "Sound/Prefab/SE_026";

	/// <summary>
	/// Sound/Prefab/SE_027
	/// </summary>
	public const string Sound_Prefab_SE_027 = "Sound/Prefab/SE_027";

	/// <summary>
	/// Sound/Prefab/SE_028
	/// </summary>
	public const string Sound_Prefab_SE_028 = "Sound/Prefab/SE_028";

	/// <summary>
	/// Sound/Prefab/SE_029
	/// </summary>
	public const string Sound_Prefab_SE_029 = "Sound/Prefab/SE_029";

	/// <summary>
	/// Sound/Prefab/SE_030
	/// </summary>
	public const string Sound_Prefab_SE_030 = "Sound/Prefab/SE_030";

	/// <summary>
	/// Sound/Prefab/SE_031
	/// </summary>
	public const string Sound_Prefab_SE_031 = "Sound/Prefab/SE_031";

	/// <summary>
	/// Sound/Prefab/SE_032
	/// </summary>
	public const string Sound_Prefab_SE_032 = "Sound/Prefab/SE_032";

	/// <summary>
	/// Sound/Prefab/SE_033
	/// </summary>
	public const string Sound_Prefab_SE_033 = "Sound/Prefab/SE_033";

	/// <summary>
	/// Sound/Prefab/SE_034
	/// </summary>
	public const string Sound_Prefab_SE_034 = "Sound/Prefab/SE_034";

	/// <summary>
	/// Sound/Prefab/SE_035
	/// </summary>
	public const string Sound_Prefab_SE_035 = "Sound/Prefab/SE_035";

	/// <summary>
	/// Sound/Prefab/SE_036
	/// </summary>
	public const string Sound_Prefab_SE_036 = "Sound/Prefab/SE_036";

	/// <summary>
	/// Sound/Prefab/SE_037
	/// </summary>
	public const string Sound_Prefab_SE_037 = "Sound/Prefab/SE_037";

	/// <summary>
	/// Sound/Prefab/SE_038
	/// </summary>
	public const string Sound_Prefab_SE_038 = "Sound/Prefab/SE_038";

	/// <summary>
	/// Sound/Prefab/SE_039
	/// </summary>
	public const string Sound_Prefab_SE_039 = "Sound/Prefab/SE_039";

	/// <summary>
	/// Sound/Prefab/SE_040
	/// </summary>
	public const string Sound_Prefab_SE_040 = "Sound/Prefab/SE_040";

	/// <summary>
	/// Sound/Prefab/SE_041
	/// </summary>
	public const string Sound_Prefab_SE_041 = "Sound/Prefab/SE_041";

	/// <summary>
	/// Sound/Prefab/SE_042
	/// </summary>
	public const string Sound_Prefab_SE_042 = "Sound/Prefab/SE_042";

	/// <summary>
	/// Sound/Prefab/SE_043
	/// </summary>
	public const string Sound_Prefab_SE_043 = "Sound/Prefab/SE_043";

	/// <summary>
	/// Sound/Prefab/SE_044
	/// </summary>
	public const string Sound_Prefab_SE_044 = "Sound/Prefab/SE_044";

	/// <summary>
	/// Sound/Prefab/SE_045
	/// </summary>
	public const string Sound_Prefab_SE_045 = "Sound/Prefab/SE_045";

	/// <summary>
	/// Sound/Prefab/SE_046
	/// </summary>
	public const string Sound_Prefab_SE_046 = "Sound/Prefab/SE_046";

	/// <summary>
	/// Sound/Prefab/SE_047
	/// </summary>
	public const string Sound_Prefab_SE_047 = "Sound/Prefab/SE_047";

	/// <summary>
	/// Sound/Prefab/SE_048
	/// </summary>
	public const string Sound_Prefab_SE_048 = "Sound/Prefab/SE_048";

	/// <summary>
	/// Sound/Prefab/SE_049
	/// </summary>
	public const string Sound_Prefab_SE_049 = "Sound/Prefab/SE_049";

	/// <summary>
	/// Sound/Prefab/SE_050
	/// </summary>
	public const string Sound_Prefab_SE_050 = "Sound/Prefab/SE_050";

	/// <summary>
	/// Sound/Prefab/SE_051
	/// </summary>
	public const string Sound_Prefab_SE_051 = "Sound/Prefab/SE_051";

	/// <summary>
	/// Sound/Prefab/SE_052
	/// </summary>
	public const string Sound_Prefab_SE_052 = "Sound/Prefab/SE_052";

	/// <summary>
	/// Sound/Prefab/SE_053
	/// </summary>
	public const string Sound_Prefab_SE_053 = "Sound/Prefab/SE_053";

	/// <summary>
	/// Sound/Prefab/SE_054
	/// </summary>
	public const string Sound_Prefab_SE_054 = "Sound/Prefab/SE_054";

	/// <summary>
	/// Sound/Prefab/SE_055
	/// </summary>
	public const string Sound_Prefab_SE_055 = "Sound/Prefab/SE_055";

	/// <summary>
	/// Sound/Prefab/SE_056
	/// </summary>
	public const string Sound_Prefab_SE_056 = "Sound/Prefab/SE_056";

	/// <summary>
	/// Sound/Prefab/SE_057
	/// </summary>
	public const string Sound_Prefab_SE_057 = "Sound/Prefab/SE_057";

	/// <summary>
	/// Sound/Prefab/SE_058
	/// </summary>
	public const string Sound_Prefab_SE_058 = "Sound/Prefab/SE_058";

	/// <summary>
	/// Sound/Prefab/SE_059
	/// </summary>
	public const string Sound_Prefab_SE_059 = "Sound/Prefab/SE_059";

	/// <summary>
	/// Sound/Prefab/SE_060
	/// </summary>
	public const string Sound_Prefab_SE_060 = "Sound/Prefab/SE_060";

	/// <summary>
	/// Sound/Prefab/SE_061
	/// </summary>
	public const string Sound_Prefab_SE_061 = "Sound/Prefab/SE_061";

	/// <summary>
	/// Sound/Prefab/SE_062
	/// </summary>
	public const string Sound_Prefab_SE_062 = "Sound/Prefab/SE_062";

	/// <summary>
	/// Sound/Prefab/SE_063
	/// </summary>
	public const string Sound_Prefab_SE_063 = "Sound/Prefab/SE_063";

	/// <summary>
	/// Sound/Prefab/SE_064
	/// </summary>
	public const string Sound_Prefab_SE_064 = "Sound/Prefab/SE_064";

	/// <summary>
	/// Sound/Prefab/SE_065
	/// </summary>
	public const string Sound_Prefab_SE_065 = "Sound/Prefab/SE_065";

	/// <summary>
	/// Sound/Prefab/SE_066
	/// </summary>
	public const string Sound_Prefab_SE_066 = "Sound/Prefab/SE_066";

	/// <summary>
	/// Sound/Prefab/SE_067
	/// </summary>
	public const string Sound_Prefab_SE_067 = "Sound/Prefab/SE_067";

	/// <summary>
	/// Sound/Prefab/SE_068
	/// </summary>
	public const string Sound_Prefab_SE_068 = "Sound/Prefab/SE_068";

	/// <summary>
	/// Sound/Prefab/SE_069
	/// </summary>
	public const string Sound_Prefab_SE_069 = "Sound/Prefab/SE_069";

	/// <summary>
	/// Sound/Prefab/SE_070
	/// </summary>
	public const string Sound_Prefab_SE_070 = "Sound/Prefab/SE_070";

	/// <summary>
	/// Sound/Prefab/SE_071
	/// </summary>
	public const string Sound_Prefab_SE_071 = "Sound/Prefab/SE_071";

	/// <summary>
	/// Sound/Prefab/SE_072
	/// </summary>
	public const string Sound_Prefab_SE_072 = "Sound/Prefab/SE_072";

	/// <summary>
	/// Sound/Prefab/SE_073
	/// </summary>
	public const string Sound_Prefab_SE_073 = "Sound/Prefab/SE_073";

	/// <summary>
	/// Sound/Prefab/SE_074
	/// </summary>
	public const string Sound_Prefab_SE_074 = "Sound/Prefab/SE_074";

	/// <summary>
	/// Sound/Prefab/SE_075
	/// </summary>
	public const string Sound_Prefab_SE_075 = "Sound/Prefab/SE_075";

	/// <summary>
	/// Sound/Prefab/SE_076
	/// </summary>
	public const string Sound_Prefab_SE_076 = "Sound/Prefab/SE_076";

	/// <summary>
	/// Sound/Prefab/SE_077
	/// </summary>
	public const string Sound_Prefab_SE_077 = "Sound/Prefab/SE_077";

	/// <summary>
	/// Sound/Prefab/SE_078
	/// </summary>
	public const string Sound_Prefab_SE_078 = "Sound/Prefab/SE_078";

	/// <summary>
	/// Sound/Prefab/SE_079
	/// </summary>
	public const string Sound_Prefab_SE_079 = "Sound/Prefab/SE_079";

	/// <summary>
	/// Sound/Prefab/SE_080
	/// </summary>
	public const string Sound_Prefab_SE_080 = "Sound/Prefab/SE_080";

	/// <summary>
	/// Sound/Prefab/SE_081
	/// </summary>
	public const string Sound_Prefab_SE_081 = "Sound/Prefab/SE_081";

	/// <summary>
	/// Sound/Prefab/SE_082
	/// </summary>
	public const string Sound_Prefab_SE_082 = "Sound/Prefab/SE_082";

	/// <summary>
	/// Sound/Prefab/SE_083
	/// </summary>
	public const string Sound_Prefab_SE_083 = "Sound/Prefab/SE_083";

	/// <summary>
	/// Sound/Prefab/SE_084
	/// </summary>
	public const string Sound_Prefab_SE_084 = "Sound/Prefab/SE_084";

	/// <summary>
	/// Sound/Prefab/SE_085
	/// </summary>
	public const string Sound_Prefab_SE_085 = "Sound/Prefab/SE_085";

	/// <summary>
	/// Sound/Prefab/SE_086
	/// </summary>
	public const string Sound_Prefab_SE_086 = "Sound/Prefab/SE_086";

	/// <summary>
	/// Sound/Prefab/SE_087
	/// </summary>
	public const string Sound_Prefab_SE_087 = "Sound/Prefab/SE_087";

	/// <summary>
	/// Sound/Prefab/SE_088
	/// </summary>
	public const string Sound_Prefab_SE_088 = "Sound/Prefab/SE_088";

	/// <summary>
	/// Sound/Prefab/SE_089
	/// </summary>
	public const string Sound_Prefab_SE_089 = "Sound/Prefab/SE_089";

	/// <summary>
	/// Sound/Prefab/SE_090
	/// </summary>
	public const string Sound_Prefab_SE_090 = "Sound/Prefab/SE_090";

	/// <summary>
	/// Sound/Prefab/Voice_001
	/// </summary>
	public const string Sound_Prefab_Voice_001 = "Sound/Prefab/Voice_001";

	/// <summary>
	/// Sound/Prefab/Voice_002
	/// </summary>
	public const string Sound_Prefab_Voice_002 = "Sound/Prefab/Voice_002";

	/// <summary>
	/// Sound/Prefab/Voice_003
	/// </summary>
	public const string Sound_Prefab_Voice_003 = "Sound/Prefab/Voice_003";

	/// <summary>
	/// Sound/Prefab/Voice_004
	/// </summary>
	public const string Sound_Prefab_Voice_004 = "Sound/Prefab/Voice_004";

	/// <summary>
	/// Sound/Prefab/Voice_005
	/// </summary>
	public const string Sound_Prefab_Voice_005 = "Sound/Prefab/Voice_005";

	/// <summary>
	/// Sound/Prefab/Voice_006
	/// </summary>
	public const string Sound_Prefab_Voice_006 = "Sound/Prefab/Voice_006";

	/// <summary>
	/// Sound/Prefab/Voice_007
	/// </summary>
	public const string Sound_Prefab_Voice_007 = "Sound/Prefab/Voice_007";

	/// <summary>
	/// Sound/Prefab/Voice_008
	/// </summary>
	public const string Sound_Prefab_Voice_008 = "Sound/Prefab/Voice_008";

	/// <summary>
	/// Sound/Prefab/Voice_009
	/// </summary>
	public const string Sound_Prefab_Voice_009 = "Sound/Prefab/Voice_009";

	/// <summary>
	/// Sound/Prefab/Voice_010
	/// </summary>
	public const string Sound_Prefab_Voice_010 = "Sound/Prefab/Voice_010";

	/// <summary>
	/// Sound/Prefab/Voice_011
	/// </summary>
	public const string Sound_Prefab_Voice_011 = "Sound/Prefab/Voice_011";

	/// <summary>
	/// Sound/Prefab/Voice_012
	/// </summary>
	public const string Sound_Prefab_Voice_012 = "Sound/Prefab/Voice_012";

	/// <summary>
	/// Sound/Prefab/Voice_013
	/// </summary>
	public const string Sound_Prefab_Voice_013 = "Sound/Prefab/Voice_013";

	/// <summary>
	/// Sound/Prefab/Voice_014
	/// </summary>
	public const string Sound_Prefab_Voice_014 = "Sound/Prefab/Voice_014";

	/// <summary>
	/// Sound/Prefab/Voice_015
	/// </summary>
	public const string Sound_Prefab_Voice_015 = "Sound/Prefab/Voice_015";

	/// <summary>
	/// Sound/Prefab/Voice_016
	/// </summary>
	public const string Sound_Prefab_Voice_016 = "Sound/Prefab/Voice_016";

	/// <summary>
	/// Sound/Prefab/Voice_017
	/// </summary>
	public const string Sound_Prefab_Voice_017 = "Sound/Prefab/Voice_017";

	/// <summary>
	/// Sound/Prefab/Voice_018
	/// </summary>
	public const string Sound_Prefab_Voice_018 = "Sound/Prefab/Voice_018";

	/// <summary>
	/// Sound/Prefab/Voice_019
	/// </summary>
	public const string Sound_Prefab_Voice_019 = "Sound/Prefab/Voice_019";

	/// <summary>
	/// Sound/Prefab/Voice_020
	/// </summary>
	public const string Sound_Prefab_Voice_020 = "Sound/Prefab/Voice_020";

	/// <summary>
	/// Sound/Prefab/Voice_021
	/// </summary>
	public const string Sound_Prefab_Voice_021 = "Sound/Prefab/Voice_021";

	/// <summary>
	/// Sound/Prefab/Voice_102
	/// </summary>
	public const string Sound_Prefab_Voice_102 = "Sound/Prefab/Voice_102";

	/// <summary>
	/// 表示の容易さで配列の順序が入れ替わるの禁止
	/// </summary>
	public enum eBGMName
	{
		/// <summary>
		/// Sound/Prefab/BGM_001(Loop_3)
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_001Loop_3)]
		BGM_001Loop_3,

		/// <summary>
		/// Sound/Prefab/BGM_001
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_001)]
		BGM_001,

		/// <summary>
		/// Sound/Prefab/BGM_002(Loop_3)
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_002Loop_3)]
		BGM_002Loop_3,

		/// <summary>
		/// Sound/Prefab/BGM_002
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_002)]
		BGM_002,

		/// <summary>
		/// Sound/Prefab/BGM_005
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_005)]
		BGM_005,

		/// <summary>
		/// Sound/Prefab/BGM_005_loop3
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_005Loop_3)]
		BGM_005Loop_3,

		/// <summary>
		/// Sound/Prefab/BGM_006
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_006)]
		BGM_006,

		/// <summary>
		/// Sound/Prefab/BGM_007
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_007)]
		BGM_007,

		/// <summary>
		/// Sound/Prefab/BGM_008
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_008)]
		BGM_008,

		/// <summary>
		/// Sound/Prefab/BGM_009
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_009)]
		BGM_009,

		/// <summary>
		/// Sound/Prefab/BGM_010
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_010)]
		BGM_010,

		/// <summary>
		/// Sound/Prefab/BGM_011
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_011)]
		BGM_011,

		/// <summary>
		/// Sound/Prefab/BGM_012
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_012)]
		BGM_012,

		/// <summary>
		/// Sound/Prefab/BGM_016_loop3
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_016_loop3)]
		BGM_016_loop3,

		/// <summary>
		/// Sound/Prefab/BGM_017
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_017)]
		BGM_017,

		/// <summary>
		/// Sound/Prefab/BGM_018
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_018)]
		BGM_018,

		/// <summary>
		/// Sound/Prefab/BGM_019
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_019)]
		BGM_019,

		/// <summary>
		/// Sound/Prefab/BGM_031
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_031)]
		BGM_031,

		/// <summary>
		/// Sound/Prefab/BGM_032
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_032)]
		BGM_032,

		/// <summary>
		/// Sound/Prefab/BGM_033
		/// </summary>
		[Library.Common.LabeledEnum(Sound_Prefab_BGM_033)]
		BGM_033,

	}
}
