/*
 * Plays a character's pitching or batting motion sequence on its Animator. The Start methods load
 * the pitching (m_Controller[0]) or batting (m_Controller[1]) controller, point m_MotionList at
 * the matching four state names and play the first one. Update then moves through the list with
 * 0.25 s cross-fades as each state ends, using UpdateAnimation or UpdateBatterRoutine. Update does
 * nothing at the high-speed frame rate.
 */
using UnityEngine;
using Library.Common;

public class cModelAnimation : MonoBehaviour {

	// private変数
	private Animator m_Anim;
	private AnimatorStateInfo m_Info;
	/// <summary>
	/// Index of the m_MotionList state that UpdateAnimation waits on; it becomes 3 when the
	/// sequence ends.
	/// </summary>
	private int m_Step;


	// pitcher用
	private bool m_bAnim;
	private bool m_bRoutine;

	// public変数
	[SerializeField]
	private bool m_bPitcher;
	[SerializeField]
	private RuntimeAnimatorController[] m_Controller;
	[SerializeField]
	private string[] m_PitchingMotionList = new string[4];
	[SerializeField]
	private string[] m_BattingMotionList  = new string[4];


	// Motion List用
	private string[] m_MotionList = new string[4];


	private Animator Anim{
		get {
			if (m_Anim)
				return m_Anim;
			m_Anim = GetComponent<Animator>();
			return m_Anim;
		}
	}
	
	// Use this for initialization
	void Start () {
		if(Anim != null){

			//バトル前は不審者モデルのまま使われているので、再設定
			if(Anim.runtimeAnimatorController == null)Anim.runtimeAnimatorController = m_Controller[1];

			//フレーム単位の動きをよくするための応急処置だとか( 、、。)(。 ,,)ウンウン
			if(!Anim.isInitialized )
				Anim.Rebind();

			Anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;

		}
	}


	// Update is called once per frame
	void Update () {

		//生演算
		if(cSystem.SceneCtrl.GetFrameRate() == telvarenDefine.HI_SPEED_FPS){
			return;
		}

		if(m_bAnim) UpdateAnimation();
		if(m_bRoutine) UpdateBatterRoutine();
	}

	// ピッチャー専用の投げ方
	public void UpdateAnimation() {

		if(m_Step == 0){
			m_Info = Anim.GetCurrentAnimatorStateInfo(0);
			
			if(m_bPitcher){
				// A pitcher not yet in the first state is restarted through
				// StartPitchingAnimation; a batter just waits.
				if(m_Info.shortNameHash != Animator.StringToHash(m_MotionList[0]))
				{
					StartPitchingAnimation();
					return;
				}
				else if(m_Info.normalizedTime > 1){
					Anim.CrossFadeInFixedTime(m_MotionList[1],0.25f);
					m_Step++;
				}
			}
			else{
				if(m_Info.shortNameHash != Animator.StringToHash(m_MotionList[0]))
					return;
					
				// クロスフェード
				else if(m_Info.normalizedTime > 0.75f){
					Anim.CrossFadeInFixedTime(m_MotionList[1],0.25f);
					m_Step++;
				}
			}
		}
		else if(m_Step == 1){
			m_Info = Anim.GetCurrentAnimatorStateInfo(0);
			if(m_Info.shortNameHash != Animator.StringToHash(m_MotionList[1]))
				return;
			else if(m_Info.normalizedTime > 1){
				Anim.CrossFadeInFixedTime(m_MotionList[2],0.25f);
				m_Step++;
			}
		}
		else if(m_Step == 2){
			m_Info = Anim.GetCurrentAnimatorStateInfo(0);
			if(m_Info.shortNameHash != Animator.StringToHash(m_MotionList[2]))
				return;
			else if(m_Info.normalizedTime > 1){
				if(m_bPitcher)
					Anim.CrossFadeInFixedTime(m_MotionList[3],0.25f);
				else
					this.Invoke("DelayAnimation",0.5f);
				m_Step++;
				m_bAnim = false;
			}
		}
		
	}
	
	// バッターの素振り用
	public void UpdateBatterRoutine() {

		m_Info = Anim.GetCurrentAnimatorStateInfo(0);

			// クロスフェード
		if(m_Info.normalizedTime > 0.75f){
			Anim.CrossFadeInFixedTime(m_MotionList[1],0.25f);
			m_bRoutine = false;
		}
	}
	
	private void DelayAnimation(){
		Anim.CrossFadeInFixedTime(m_MotionList[3],0.25f);
	}
	
	public void StartAnimation(){

		// 動作モードでControllerチェンジ
		if(m_bPitcher){
			GetComponent<Animator>().runtimeAnimatorController = m_Controller[0];
			m_MotionList = m_PitchingMotionList;
		}else{
			GetComponent<Animator>().runtimeAnimatorController = m_Controller[1];
			m_MotionList = m_BattingMotionList;
		}

		Anim.Play(m_MotionList[0]);
		m_Step = 0;
		m_bAnim = true;
	}
	
	// ピッチャー専用
	public void StartPitchingAnimation(){

		Anim.runtimeAnimatorController = m_Controller[0];

		// Controllerチェンジ対策
		m_bPitcher = true;
		m_MotionList = m_PitchingMotionList;

		// 初期化が機能しないので、その時は強制初期化
		if(!Anim.isInitialized )
			Anim.Rebind();

		Anim.Play(m_MotionList[0]);
		m_Step = 0;
		m_bAnim = true;

	}
	
	public void StartBattingAnimation(){

		Anim.runtimeAnimatorController = m_Controller[1];

		// Controllerチェンジ対策
		m_bPitcher = false;
		m_MotionList = m_BattingMotionList;

		Anim.Play(m_MotionList[0]);
		m_Step = 0;
		m_bAnim = true;

	}
	
	public void StartBattingAnimation(int _step){

		Anim.runtimeAnimatorController = m_Controller[1];

		// Controllerチェンジ対策
		m_bPitcher = false;
		m_MotionList = m_BattingMotionList;

		// m_Step and m_bAnim stay unchanged, so a running sequence goes on from its old step.
		Anim.Play(m_MotionList[_step]);

	}
	
	public void StartBattingRoutine(){

		Anim.runtimeAnimatorController = m_Controller[1];
		m_bRoutine = true;
		m_bPitcher = false;
		m_MotionList = m_BattingMotionList;
		Anim.Play(m_MotionList[0]);
	}
	
	public void ResetAnimation(){

		if(m_bPitcher){
			Anim.Play("Wait");
		}
		else{
			Anim.Play(m_BattingMotionList[1]);
			this.CancelInvoke("DelayAnimation");
			m_bRoutine = false;
		}
		m_Step = 0;
		m_bAnim = false;
	}

	public void SetPitcherMotion(int _step, string _str)
	{
		m_PitchingMotionList[_step] = _str;
	}
	public void SetBattingMotion(int _step, string _str)
	{
		m_BattingMotionList[_step] = _str;
	}

	public void SetPitcherFlag(bool _flag){
		m_bPitcher = _flag;
		if(_flag)GetComponent<Animator>().runtimeAnimatorController = m_Controller[0];
		else GetComponent<Animator>().runtimeAnimatorController = m_Controller[1];
	}
}
