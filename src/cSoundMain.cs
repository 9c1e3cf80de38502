/*
 * Plays and stops background music, voices, sound effects and jingles through cSystem.AudioMgr,
 * using AudioSource arrays set in the Inspector. BGM, voice and jingle requests turn an enum value
 * into an array index by subtracting one, while sound effects are found by matching each source's
 * name to the enum's label. Every play path switches to the Main snapshot, activates the listener
 * and registers the chosen source before playing it by name. Ids handed back through callbacks are
 * kept so StopBGM, StopSE and StopJingle can stop the right sound.
 */
using UnityEngine;
using System.Collections;
using Library.Common;

public class cSoundMain : MonoBehaviour {

	/// <summary>
	/// BGM_001 is 1 and maps to m_AudioBGM[0]; BGM_START gives index -1 and plays nothing, and
	/// BGM_NOT is what m_BgmNO holds when no track is recorded.
	/// </summary>
	public enum eAUDIO_BGM
	{
		BGM_START = 0x00,

		BGM_001		,
		BGM_002		,

		BGM_NOT		,
	}

	/// <summary>
	/// JINGLE_003 to JINGLE_025 are 1 to 7 and map to m_AudioJi[0] to [6]; JINGLE_NOT and
	/// JINGLE_START give negative indexes and play nothing, and JINGLE_007 shares index 6 with
	/// JINGLE_025.
	/// </summary>
	public enum eAUDIO_JINGLE
	{
		JINGLE_NOT = -1,
		JINGLE_START		= 0x00,

		JINGLE_003			,
		JINGLE_004			,
		JINGLE_014			,
		JINGLE_015			,
		JINGLE_023			,
		JINGLE_024			,
		JINGLE_025			,
		JINGLE_000 = JINGLE_START, JINGLE_007 = JINGLE_025,	// 旧名(範囲の最初と最後)
	}

	/// <summary>
	/// Each label must equal the name of a source in m_AudioSE for PlaySE to find it; the numeric
	/// value only forms the m_HashTableSE key, and gaps in the names, such as SE_019 then SE_048,
	/// skip no values.
	/// </summary>
	public enum eAUDIO_SE
	{
		SE_NOT = -1,
		SE_START		= 0x00,

		[LabeledEnum("SE_001")]	SE_001,
		[LabeledEnum("SE_002")]	SE_002,
		[LabeledEnum("SE_003")]	SE_003,
		[LabeledEnum("SE_004")]	SE_004,
		[LabeledEnum("SE_005")]	SE_005,
		[LabeledEnum("SE_006")]	SE_006,
		[LabeledEnum("SE_007")]	SE_007,
		[LabeledEnum("SE_008")]	SE_008,
		[LabeledEnum("SE_009")]	SE_009,
		[LabeledEnum("SE_010")]	SE_010,
		[LabeledEnum("SE_011")]	SE_011,
		[LabeledEnum("SE_012")]	SE_012,
		[LabeledEnum("SE_013")]	SE_013,
		[LabeledEnum("SE_014")]	SE_014,
		[LabeledEnum("SE_015")]	SE_015,
		[LabeledEnum("SE_016")]	SE_016,
		[LabeledEnum("SE_017")]	SE_017,
		[LabeledEnum("SE_018")]	SE_018,
		[LabeledEnum("SE_019")]	SE_019,
		[LabeledEnum("SE_048")]	SE_048,
		[LabeledEnum("SE_049")]	SE_049,
		[LabeledEnum("SE_049_01")]	SE_049_01,
		[LabeledEnum("SE_049_02")]	SE_049_02,
		[LabeledEnum("SE_050")]	SE_050,
		[LabeledEnum("SE_051")]	SE_051,
		[LabeledEnum("SE_052")]	SE_052,
		[LabeledEnum("SE_053")]	SE_053,
		[LabeledEnum("SE_054")]	SE_054,
		[LabeledEnum("SE_055")]	SE_055,
		[LabeledEnum("SE_056")]	SE_056,
		[LabeledEnum("SE_057")]	SE_057,
		[LabeledEnum("SE_058")]	SE_058,
		[LabeledEnum("SE_059")]	SE_059,
		[LabeledEnum("SE_060")]	SE_060,
		[LabeledEnum("SE_061")]	SE_061,
		[LabeledEnum("SE_062")]	SE_062,
		[LabeledEnum("SE_063")]	SE_063,
		[LabeledEnum("SE_064")]	SE_064,
		[LabeledEnum("SE_065")]	SE_065,
		[LabeledEnum("SE_066")]	SE_066,
		[LabeledEnum("SE_067")]	SE_067,
		[LabeledEnum("SE_068")]	SE_068,
		[LabeledEnum("SE_069")]	SE_069,
		[LabeledEnum("SE_070")]	SE_070,
		[LabeledEnum("SE_071")]	SE_071,
		[LabeledEnum("SE_072")]	SE_072,
		[LabeledEnum("SE_073")]	SE_073,
		[LabeledEnum("SE_074")]	SE_074,
		[LabeledEnum("SE_075")]	SE_075,
		[LabeledEnum("SE_076")]	SE_076,
		[LabeledEnum("SE_077")]	SE_077,
		[LabeledEnum("SE_078")]	SE_078,
		[LabeledEnum("SE_079")]	SE_079,
		[LabeledEnum("SE_080")]	SE_080,
		[LabeledEnum("SE_081")]	SE_081,
		[LabeledEnum("SE_082")]	SE_082,
		[LabeledEnum("SE_083")]	SE_083,
		[LabeledEnum("SE_084")]	SE_084,
		[LabeledEnum("SE_085")]	SE_085,
		[LabeledEnum("SE_085_01")]	SE_085_01,
		[LabeledEnum("SE_085_02")]	SE_085_02,
		[LabeledEnum("SE_086")]	SE_086,
		[LabeledEnum("SE_086_01")]	SE_086_01,
		[LabeledEnum("SE_086_02")]	SE_086_02,
		[LabeledEnum("SE_087")]	SE_087,
	}

	/// <summary>
	/// VOICE_001 to VOICE_108 are 1 to 108 and map to m_AudioVo[0] to [107], so that array's order
	/// must follow this list.
	/// </summary>
	public enum eAUDIO_VOICE
	{
		VOICE_NOT = -1,
		VOICE_START		= 0x00,

		[LabeledEnum("VOICE_001")] VOICE_001,
		[LabeledEnum("VOICE_002")] VOICE_002,
		[LabeledEnum("VOICE_003")] VOICE_003,
		[LabeledEnum("VOICE_004")] VOICE_004,
		[LabeledEnum("VOICE_005")] VOICE_005,
		[LabeledEnum("VOICE_006")] VOICE_006,
		[LabeledEnum("VOICE_007")] VOICE_007,
		[LabeledEnum("VOICE_008")] VOICE_008,
		[LabeledEnum("VOICE_009")] VOICE_009,
		[LabeledEnum("VOICE_010")] VOICE_010,
		[LabeledEnum("VOICE_011")] VOICE_011,
		[LabeledEnum("VOICE_012")] VOICE_012,
		[LabeledEnum("VOICE_013")] VOICE_013,
		[LabeledEnum("VOICE_014")] VOICE_014,
		[LabeledEnum("VOICE_015")] VOICE_015,
		[LabeledEnum("VOICE_016")] VOICE_016,
		[LabeledEnum("VOICE_017")] VOICE_017,
		[LabeledEnum("VOICE_018")] VOICE_018,
		[LabeledEnum("VOICE_019")] VOICE_019,
		[LabeledEnum("VOICE_020")] VOICE_020,
		[LabeledEnum("VOICE_021")] VOICE_021,
		[LabeledEnum("VOICE_022")] VOICE_022,
		[LabeledEnum("VOICE_023")] VOICE_023,
		[LabeledEnum("VOICE_024")] VOICE_024,
		[LabeledEnum("VOICE_025")] VOICE_025,
		[LabeledEnum("VOICE_026")] VOICE_026,
		[LabeledEnum("VOICE_027")] VOICE_027,
		[LabeledEnum("VOICE_028")] VOICE_028,
		[LabeledEnum("VOICE_029")] VOICE_029,
		[LabeledEnum("VOICE_030")] VOICE_030,
		[LabeledEnum("VOICE_031")] VOICE_031,
		[LabeledEnum("VOICE_032")] VOICE_032,
		[LabeledEnum("VOICE_033")] VOICE_033,
		[LabeledEnum("VOICE_034")] VOICE_034,
		[LabeledEnum("VOICE_035")] VOICE_035,
		[LabeledEnum("VOICE_036")] VOICE_036,
		[LabeledEnum("VOICE_037")] VOICE_037,
		[LabeledEnum("VOICE_038")] VOICE_038,
		[LabeledEnum("VOICE_039")] VOICE_039,
		[LabeledEnum("VOICE_040")] VOICE_040,
		[LabeledEnum("VOICE_041")] VOICE_041,
		[LabeledEnum("VOICE_042")] VOICE_042,
		[LabeledEnum("VOICE_043")] VOICE_043,
		[LabeledEnum("VOICE_044")] VOICE_044,
		[LabeledEnum("VOICE_045")] VOICE_045,
		[LabeledEnum("VOICE_046")] VOICE_046,
		[LabeledEnum("VOICE_047")] VOICE_047,
		[LabeledEnum("VOICE_048")] VOICE_048,
		[LabeledEnum("VOICE_049")] VOICE_049,
		[LabeledEnum("VOICE_050")] VOICE_050,
		[LabeledEnum("VOICE_051")] VOICE_051,
		[LabeledEnum("VOICE_052")] VOICE_052,
		[LabeledEnum("VOICE_053")] VOICE_053,
		[LabeledEnum("VOICE_054")] VOICE_054,
		[LabeledEnum("VOICE_055")] VOICE_055,
		[LabeledEnum("VOICE_056")] VOICE_056,
		[LabeledEnum("VOICE_057")] VOICE_057,
		[LabeledEnum("VOICE_058")] VOICE_058,
		[LabeledEnum("VOICE_059")] VOICE_059,
		[LabeledEnum("VOICE_060")] VOICE_060,
		[LabeledEnum("VOICE_061")] VOICE_061,
		[LabeledEnum("VOICE_062")] VOICE_062,
		[LabeledEnum("VOICE_063")] VOICE_063,
		[LabeledEnum("VOICE_064")] VOICE_064,
		[LabeledEnum("VOICE_065")] VOICE_065,
		[LabeledEnum("VOICE_066")] VOICE_066,
		[LabeledEnum("VOICE_067")] VOICE_067,
		[LabeledEnum("VOICE_068")] VOICE_068,
		[LabeledEnum("VOICE_069")] VOICE_069,
		[LabeledEnum("VOICE_070")] VOICE_070,
		[LabeledEnum("VOICE_071")] VOICE_071,
		[LabeledEnum("VOICE_072")] VOICE_072,
		[LabeledEnum("VOICE_073")] VOICE_073,
		[LabeledEnum("VOICE_074")] VOICE_074,
		[LabeledEnum("VOICE_075")] VOICE_075,
		[LabeledEnum("VOICE_076")] VOICE_076,
		[LabeledEnum("VOICE_077")] VOICE_077,
		[LabeledEnum("VOICE_078")] VOICE_078,
		[LabeledEnum("VOICE_079")] VOICE_079,
		[LabeledEnum("VOICE_080")] VOICE_080,
		[LabeledEnum("VOICE_081")] VOICE_081,
		[LabeledEnum("VOICE_082")] VOICE_082,
		[LabeledEnum("VOICE_083")] VOICE_083,
		[LabeledEnum("VOICE_084")] VOICE_084,
		[LabeledEnum("VOICE_085")] VOICE_085,
		[LabeledEnum("VOICE_086")] VOICE_086,
		[LabeledEnum("VOICE_087")] VOICE_087,
		[LabeledEnum("VOICE_088")] VOICE_088,
		[LabeledEnum("VOICE_089")] VOICE_089,
		[LabeledEnum("VOICE_090")] VOICE_090,
		[LabeledEnum("VOICE_091")] VOICE_091,
		[LabeledEnum("VOICE_092")] VOICE_092,
		[LabeledEnum("VOICE_093")] VOICE_093,
		[LabeledEnum("VOICE_094")] VOICE_094,
		[LabeledEnum("VOICE_095")] VOICE_095,
		[LabeledEnum("VOICE_096")] VOICE_096,
		[LabeledEnum("VOICE_097")] VOICE_097,
		[LabeledEnum("VOICE_098")] VOICE_098,
		[LabeledEnum("VOICE_099")] VOICE_099,
		[LabeledEnum("VOICE_100")] VOICE_100,
		[LabeledEnum("VOICE_101")] VOICE_101,
		[LabeledEnum("VOICE_102")] VOICE_102,
		[LabeledEnum("VOICE_103")] VOICE_103,
		[LabeledEnum("VOICE_104")] VOICE_104,
		[LabeledEnum("VOICE_105")] VOICE_105,
		[LabeledEnum("VOICE_106")] VOICE_106,
		[LabeledEnum("VOICE_107")] VOICE_107,
		[LabeledEnum("VOICE_108")] VOICE_108,
	}

	/// <summary>
	/// Indexed by BGM value minus one, so the Inspector order decides which clip each enum value
	/// plays.
	/// </summary>
	[SerializeField]	AudioSource[]				m_AudioBGM;
	private		int							m_BgmID;
	/// <summary>
	/// Set only inside the PlayBGM callback; PlayBGM reads it to skip a repeat request.
	/// </summary>
	private		eAUDIO_BGM					m_BgmNO;

	[SerializeField]	AudioSource[]				m_AudioVo;

	[SerializeField]	AudioSource[]				m_AudioSE;
	/// <summary>
	/// Maps the string of an SE value minus one to the id the manager returned, e.g. SE_001 is
	/// stored under "0".
	/// </summary>
	private		Hashtable 					m_HashTableSE;

	[SerializeField]	AudioSource[]				m_AudioJi;
	private		int							m_JingleID;


	// Use this for initialization
	void Start () {
		// Created here, so PlaySE and StopSE need Start to have run first.
		m_HashTableSE = new Hashtable();
		m_BgmID = -1;
		m_BgmNO = eAUDIO_BGM.BGM_NOT;
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	/// <summary>
	/// BGMスタート
	/// </summary>
	public void PlayBGM( eAUDIO_BGM _bgmNo )
	{
		// Asking for the recorded track returns at once and leaves it playing; a repeat request
		// sent before the callback has set m_BgmNO is not caught.
		if (m_BgmNO == _bgmNo) {
			return;
		}

		m_BgmID = -1;

		// E.g. BGM_002 (2) gives index 1; BGM_START gives -1 and fails the check below.
		int selectNo = (int)_bgmNo - 1;
		if (m_AudioBGM.Length > selectNo && selectNo >= 0) {
			cSystem.AudioMgr.ChangeSnapshot (cAudioManager.eSnapshot.Main, 0f);
			cSystem.AudioMgr.ActiveListener (true);
			cSystem.AudioMgr.RegisterValue (m_AudioBGM [selectNo]);

			// The callback records the id and the enum value that StopBGM and the repeat check
			// read later.
			cSystem.AudioMgr.PlayBGM (m_AudioBGM [selectNo].name, (int id) => {
				m_BgmID = id;
				m_BgmNO = _bgmNo;
			});
		}
	}

	/// <summary>
	/// BGMストップ
	/// </summary>
	public void StopBGM()
	{
		// Both fields are cleared so a later PlayBGM of the same track is not skipped.
		cSystem.AudioMgr.Stop (m_BgmID);
		m_BgmID = -1;
		m_BgmNO = eAUDIO_BGM.BGM_NOT;
	}


	/// <summary>
	/// ボイススタート
	/// </summary>
	public void PlayVoice( eAUDIO_VOICE _voiceNo )
	{
		// E.g. VOICE_010 (10) picks m_AudioVo[9]; VOICE_START and VOICE_NOT give negative indexes
		// and play nothing.
		int selectNo = (int)_voiceNo - 1;
		if (m_AudioVo.Length > selectNo && selectNo >= 0) {
			cSystem.AudioMgr.ChangeSnapshot (cAudioManager.eSnapshot.Main, 0f);
			cSystem.AudioMgr.ActiveListener (true);
			cSystem.AudioMgr.RegisterValue (m_AudioVo [selectNo]);

			// No id is kept for voices, so this class cannot stop one.
			cSystem.AudioMgr.Play (m_AudioVo [selectNo].name, cAudioManager.eSoundType.Voice, 0f);
		}
	}

	/// <summary>
	/// ボイススタートディレイ
	/// </summary>
	public IEnumerator PlayVoiceDelay( eAUDIO_VOICE _voiceNo, float waitTime )
	{
		// Must be run with StartCoroutine; the voice starts after waitTime seconds of scaled game
		// time.
		yield return new WaitForSeconds(waitTime);
		PlayVoice (_voiceNo);
		yield return null;
	}


	/// <summary>
	/// SE開始
	/// </summary>
	public void PlaySE( eAUDIO_SE _seNo )
	{
		// selectNo is used only as the Hashtable key; the source itself is found by name.
		int selectNo = (int)_seNo - 1;
		int SeID = -1;

		if (m_AudioSE != null) {
			foreach (var se in m_AudioSE) {
				// The first source whose name matches plays and the loop ends; if none matches,
				// nothing plays and no id is stored.
				if (!se.name.Equals(_seNo.GetLabel())) {
					continue;
				}

				cSystem.AudioMgr.ChangeSnapshot (cAudioManager.eSnapshot.Main, 0f);
				cSystem.AudioMgr.ActiveListener (true);
				cSystem.AudioMgr.RegisterValue (se);

				// The earlier id for this effect is dropped first because Hashtable.Add throws on
				// an existing key; the older sound is not stopped, so StopSE can no longer reach
				// it.
				m_HashTableSE.Remove ( selectNo.ToString() );
				cSystem.AudioMgr.Play (se.name, cAudioManager.eSoundType.SE, (int id) => {
					SeID = id;
					m_HashTableSE.Add ( selectNo.ToString(), SeID );
				});

				break;
			}
		}
	}

	/// <summary>
	/// Same delay pattern as PlayVoiceDelay; being private, it can only be started from inside this
	/// class.
	/// </summary>
	private IEnumerator PlaySEDelay(eAUDIO_SE _seNo, float waitTime )
	{
		yield return new WaitForSeconds(waitTime);
		PlaySE (_seNo);
		yield return null;
	}


	/// <summary>
	/// SEストップ
	/// </summary>
	public void StopSE( eAUDIO_SE _seNo )
	{
		// An empty table means no effect is tracked, so nothing is stopped.
		if (m_HashTableSE.Count <= 0) {
			return;
		}

		int selectNo = (int)_seNo - 1;
		// The key must be built exactly as PlaySE built it: the enum value minus one, as a string.
		if (!m_HashTableSE.ContainsKey( selectNo.ToString() )) {
			return;
		}
		int SeID = (int)m_HashTableSE[ selectNo.ToString() ];
		cSystem.AudioMgr.Stop (SeID);
		m_HashTableSE.Remove ( selectNo.ToString() );
	}


	/// <summary>
	/// ジングル開始
	/// </summary>
	public void PlayJingle( eAUDIO_JINGLE _jingleNo )
	{
		// E.g. JINGLE_014 (3) picks m_AudioJi[2].
		int selectNo = (int)_jingleNo - 1;
		// Reset before the range check, so an out-of-range request also forgets the id of a jingle
		// still playing.
		m_JingleID = -1;
		if (m_AudioJi.Length > selectNo && selectNo >= 0) {
			cSystem.AudioMgr.ChangeSnapshot (cAudioManager.eSnapshot.Main, 0f);
			cSystem.AudioMgr.ActiveListener (true);
			cSystem.AudioMgr.RegisterValue (m_AudioJi [selectNo]);

			cSystem.AudioMgr.Play (m_AudioJi [selectNo].name, cAudioManager.eSoundType.Jingle, (int id) => {
				m_JingleID = id;
			});
		}
	}

	/// <summary>
	/// ジングルストップ
	/// </summary>
	public void StopJingle()
	{
		// Uses the id from the last PlayJingle callback, which is -1 if none was recorded.
		cSystem.AudioMgr.Stop (m_JingleID);
		m_JingleID = -1;
	}
}
