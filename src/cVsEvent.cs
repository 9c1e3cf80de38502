/*
 * Moves a ball object through one pitch and keeps the pitcher, batter and catcher animations in
 * step with it. While m_TakeBallPicher is set, LateUpdate pins the ball to the pitcher's "R_hand"
 * bone. SetBallPath or SetAfterPitcherSPSKill then tweens it with iTween toward the catcher's
 * "L_ball_c" bone, and the oncomplete callbacks fire catcher triggers, ask cGameMain for the
 * umpire call and switch the ball to follow the catcher's hand. ResetPicherMotion and
 * CompleteCallbackAutoEnd hand the ball back to the pitcher. Most methods read the Animator and
 * cModelAnimation of each node's first child without checks, so every node needs a model child
 * before they run.
 */
using UnityEngine;
using Library.Common;

public class cVsEvent : cMonoBehaviourEx { 
	private Vector3 m_MoveStraight = new Vector3(0, 100, -250);
	private Vector3 m_MoveCurve;


	[SerializeField] private GameObject m_PicherNode;
	/// <summary>
	/// Cached right-hand bone of the pitcher model. It is filled lazily by LateUpdate, or directly
	/// by SetBallPath, SetHiSpeedMotion, SetHiSpeedMotionPitcher and SetPitcherHand.
	/// </summary>
	private GameObject m_PicherHand;

	[SerializeField] private GameObject m_CatcherNode;
	private GameObject m_CatcherHand;

	/// <summary>
	/// Assigned only in CompleteCallback, CompleteCallbackAuto and SetHiSpeedMotion.
	/// ResetPicherMotion dereferences it, so one of those must have run before it.
	/// </summary>
	private Animator m_CatcherAnim;

	[SerializeField] private GameObject m_BatterNode;
	private Animator m_BatterAnim;

	[SerializeField] private cGameMain m_GameMain;
	[SerializeField] private cSoundMain m_SoundMain;

	private bool m_UsePitcherSkill = false;
	/// <summary>
	/// Exactly one of these two flags decides which hand LateUpdate glues the ball to. While both
	/// are false, as during a tween, the ball is left to iTween.
	/// </summary>
	private bool m_TakeBallPicher = true;
	private bool m_TakeBallCatcher = false;

	/// <summary>
	/// Runs after the animators update, so the ball tracks the hand bone's pose for the current
	/// frame. On a frame where the hand is only being looked up, the ball does not move.
	/// </summary>
	private void LateUpdate() {
		if (m_TakeBallPicher ){
			if (m_PicherHand != null) {
				gameObject.transform.position = m_PicherHand.transform.position;
			}
			else if (m_PicherNode != null ) {
				if( m_PicherNode.transform.childCount > 0 )
				{
					var taikeiObj = m_PicherNode.transform.GetChild(0);
					var root = taikeiObj.FindChild("Root");
					var child = telvarenUtility.GetChild(root, "R_hand");
					if (child != null)
					{
						m_PicherHand = child.gameObject;
					}
				} 
			}
		}else if( m_TakeBallCatcher )
		{
			if( m_CatcherHand != null)
			{
				gameObject.transform.position = m_CatcherHand.transform.position;
			}
		}
	}


	/// <summary>
	/// Clears the skill flag so the next catch uses the normal catch trigger unless
	/// SetAfterPitcherSPSKill sets it again.
	/// </summary>
	public void StartPicherMotion() {		
		var b_obj = m_PicherNode.transform.GetChild(0);
		b_obj.GetComponent<cModelAnimation>().StartPitchingAnimation();	
		this.m_UsePitcherSkill = false;
	}

	private int m_NormalSpeedIndex = 0;
	public int NormalSpeedIndex { get { return m_NormalSpeedIndex; } set { m_NormalSpeedIndex = value; } }


	/// <summary>
	/// A bunt plays the bunt clip directly, SPECIAL leaves the batter untouched, and every other
	/// command starts batting animation 2.
	/// </summary>
	public void SetTakeBack()
	{
		var b_obj = m_BatterNode.transform.GetChild(0);
		var animator = b_obj.GetComponent<Animator>();
		if (m_GameMain.BatterCommand == cGameLotData.eBATTINGCOMMAND.BUNT)
		{
			animator.Play("ks_bat_k005");
		}
		//振りかぶり以外
		else if( m_GameMain.BatterCommand != cGameLotData.eBATTINGCOMMAND.SPECIAL )
		{
			var bm = b_obj.GetComponent<cModelAnimation>();
			bm.StartBattingAnimation(2);
		}
	}	

	public void CallResetPicherMotion( float _time = 0 )
	{
		// Calls by method name, so renaming ResetPicherMotion silently breaks this delayed call.
		// _time is the delay in seconds.
		Invoke("ResetPicherMotion", _time);
	}

	/// <summary>
	/// Returns the scene to the pre-pitch state. The pitcher goes to Wait with fatigue flags
	/// reapplied, the ball follows the pitcher's hand again, the batter runs animation 1 and the
	/// catcher goes to wait.
	/// </summary>
	public void ResetPicherMotion() {
		var a_obj = m_PicherNode.transform.GetChild(0);

		var animator_pitchar = a_obj.GetComponent<Animator>();
		animator_pitchar.Play("Wait");
		SetPitcherWaitMotion();

		m_TakeBallPicher = true;
		m_TakeBallCatcher = false;

		var b_obj = m_BatterNode.transform.GetChild(0);

		var bm = b_obj.GetComponent<cModelAnimation>();

		bm.StartBattingAnimation(1);

		// An uninitialized Animator would not take the parameter set below, so it is rebound
		// first.
		if (m_CatcherAnim.isInitialized == false) {
			m_CatcherAnim.Rebind();
		}

		m_CatcherAnim.SetBool("IsWait", true);
	}

	public void SetBallPath() {

		Vector3[] path = null;

		// Both bones are resolved again on every pitch rather than trusting the cached references.
		m_PicherHand = telvarenUtility.GetChild(m_PicherNode.transform.GetChild(0).FindChild("Root"), "R_hand").gameObject;
		m_CatcherHand = telvarenUtility.GetChild(m_CatcherNode.transform, "L_ball_c").gameObject;

		if (m_GameMain.m_bBatterSkill) {
			path = new Vector3[2];
			path[0] = this.gameObject.transform.position;
			// The batter-skill path stops a quarter of the way to the catcher. For example, with
			// the ball at (0,0,0) and the hand at (0,0,-20), the end point is (0,0,-5).
			path[1] = ((m_CatcherHand.transform.position - this.gameObject.transform.position) * 0.25f) + this.gameObject.transform.position;;
			StartBallMoveSpecial(path);
		}
		else {
			path = new Vector3[2];
			path[0] = this.gameObject.transform.position;
			path[1] = m_CatcherHand.transform.position;
			StartBallMove(path);
		}
	}

	/// <summary>
	/// A 0.1 s linear tween. On completion ChangeBatterSkill passes control to cGameMain, and no
	/// catch callback runs.
	/// </summary>
	private void StartBallMoveSpecial(Vector3[] path) {
		this.m_TakeBallPicher = false;

		if (m_SoundMain != null) {
			m_SoundMain.PlaySE(cSoundMain.eAUDIO_SE.SE_004);
		}
		//キャッチャーない
		var hash = iTween.Hash("path", path, "time", 0.1f, "easetype", iTween.EaseType.linear, "oncomplete", "ChangeBatterSkill");
		iTween.MoveTo(this.gameObject, hash);
	}

	public void ChangeBatterSkill() {
		m_GameMain.ChangeBatterSkill();
	}

	/// <summary>
	/// Hi-speed auto mode uses a fixed 0.4 s straight tween ending in CompleteCallbackAuto. A
	/// normal game picks a straight or breaking path ending in CompleteCallback.
	/// </summary>
	private void StartBallMove(Vector3[] path) {
		this.m_TakeBallPicher = false;

		if (m_GameMain.m_bHiSpeed == true) {
			var hash = iTween.Hash("path"
				, path
				, "time", 0.4f
				, "easetype"
				, iTween.EaseType.linear
				, "oncomplete"
				, "CompleteCallbackAuto");
			iTween.MoveTo(this.gameObject, hash);

			//スイングかカウント　普通
			var b_obj1 = m_BatterNode.transform.GetChild(0);
			Animator ani = b_obj1.GetComponent<Animator>();

			if (m_GameMain.AutoModeData.m_bSwing == true)
			{
				var bm = b_obj1.GetComponent<cModelAnimation>();
				bm.StartBattingAnimation(3);
			}
		}
		//普通の試合
		else {

			if (m_SoundMain != null) {
				m_SoundMain.PlaySE(cSoundMain.eAUDIO_SE.SE_004);
			}

			// nt is the delay in seconds before the batter swings. The slower 0.7 s pitches delay
			// the swing by 0.3 s.
			float nt = 0;

			if( m_GameMain.PitcherCommand != cGameLotData.ePITCHERCOMMAND.BREAKING )
			{
				var hash = iTween.Hash("path"
					, path
					, "time", 0.4f
					, "easetype"
					, iTween.EaseType.linear
					, "oncomplete"
					, "CompleteCallback");

				iTween.MoveTo(this.gameObject, hash);

				nt = 0;
			}
			else
			{
				Vector3[] tmppath = null;
				float spd = 0.4f;

				// Each named path keeps its stored shape, but its first and last points are
				// overwritten with the current ball and catcher-hand positions.
				switch( m_GameMain.m_BreakingBallKind ){
				case 1:
					tmppath = iTweenPath.GetPath("Slider");
					tmppath[0] = this.gameObject.transform.position;
					tmppath[tmppath.Length - 1] = m_CatcherHand.transform.position;
					spd = 0.4f;
					nt = 0f;
					break;
				case 2:
					tmppath = iTweenPath.GetPath("Curve");
					tmppath[0] = this.gameObject.transform.position;
					tmppath[tmppath.Length - 1] = m_CatcherHand.transform.position;
					spd = 0.7f;
					nt = 0.3f;
					break;
				case 3:
					tmppath = iTweenPath.GetPath("Fork");
					tmppath[0] = this.gameObject.transform.position;
					tmppath[tmppath.Length - 1] = m_CatcherHand.transform.position;
					spd = 0.4f;
					nt = 0f;
					break;
				case 4:
				case 5:
					tmppath = iTweenPath.GetPath("Curve");
					// Mirrors the curve in x for kinds 4 and 5. The endpoints flipped here are
					// overwritten just below, so only the interior points keep the mirroring.
					for (int iNum = 0; iNum < tmppath.Length; ++iNum ) {
						tmppath[iNum].x = tmppath[iNum].x * -1;
					}
					tmppath[0] = this.gameObject.transform.position;
					tmppath[tmppath.Length - 1] = m_CatcherHand.transform.position;
					spd = 0.7f;
					nt = 0.3f;
					break;
				case 6:
					tmppath = iTweenPath.GetPath("Slider");
					for( int iNum = 0; iNum < tmppath.Length; ++iNum )
					{
						tmppath[iNum].x = tmppath[iNum].x * -1;
					}
					tmppath[0] = this.gameObject.transform.position;
					tmppath[tmppath.Length - 1] = m_CatcherHand.transform.position;
					spd = 0.4f;
					nt = 0f;
					break;
				// Unknown kinds fall back to the straight path but at the slow 0.7 s timing.
				default:
					tmppath = path;
					spd = 0.7f;
					nt = 0.3f;
					break;
				}
	
				// For a non-zero dominant hand, only the interior points are mirrored so both ends
				// stay on the hands. Combined with kind 6, the two flips cancel out: an interior x
				// of 3 becomes -3 and then 3 again, which gives the unmirrored Slider shape.
				if (m_GameMain.m_PitcherDominant != 0) {
					for( int iNum = 0; iNum < tmppath.Length; ++iNum )
					{
						if( iNum == 0 || iNum == (tmppath.Length-1)) {
							continue;
						}
						tmppath[iNum].x = tmppath[iNum].x * -1.0f;
					}
				}

				var hash = iTween.Hash("path"
					, tmppath
					, "time", spd
					, "easetype"
					, iTween.EaseType.linear
					, "oncomplete"
					, "CompleteCallback");

				iTween.MoveTo(this.gameObject, hash);
			}
			//振り
			if(m_GameMain.BatterCommand == cGameLotData.eBATTINGCOMMAND.FULL 
				|| m_GameMain.BatterCommand == cGameLotData.eBATTINGCOMMAND.MEET
				|| m_GameMain.BatterCommand == cGameLotData.eBATTINGCOMMAND.SPECIAL
			) {
				// The swing is only scheduled for FULL, MEET and SPECIAL, and it starts nt seconds
				// after the tween begins.
				this.Invoke("SetBatterSwingMotion", nt);
			}

		}
	}

	public void SetBatterSwingMotion() {
		//スイングかカウント　普通
		var b_obj1 = m_BatterNode.transform.GetChild(0);
		var bm = b_obj1.GetComponent<cModelAnimation>();

		bm.StartBattingAnimation(3);
	}

	/// <summary>
	/// Runs when the pitch tween ends. It starts the special or normal catch, asks cGameMain for
	/// the umpire call, and then glues the ball to the catcher's hand.
	/// </summary>
	public void CompleteCallback() {
		m_CatcherAnim = m_CatcherNode.transform.GetChild(0).GetComponent<Animator>();
		m_CatcherAnim.SetBool("IsWait", false);

		if (this.m_UsePitcherSkill) {
			m_CatcherAnim.SetTrigger("IsSPCatch");
		}
		else {
			m_CatcherAnim.SetTrigger("IsNormalCatch");
		}

		this.m_UsePitcherSkill = false;

		//ここで審判判定
		m_GameMain.SetUmpireCall();

		// The ball's second child is treated as an effect node. Its particles are stopped and it
		// is destroyed after 1.5 s so emitted particles can finish.
		if (this.transform.childCount > 1) {
			var node = this.transform.GetChild(1);
			var particles = node.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in particles) {
				particle.Stop(true);
			}
			Destroy(this.transform.GetChild(1).gameObject, 1.5f);
		}

		this.m_TakeBallCatcher = true;
	}

	[SerializeField]
	private GameObject[] m_AutoBallData;

	/// <summary>
	/// Ends a hi-speed pitch. A hit or an out sends the ball on a 0.5 s flight to a field target;
	/// anything else is caught, and the round ends after 1 s.
	/// </summary>
	public void CompleteCallbackAuto() {
		m_CatcherAnim = m_CatcherNode.transform.GetChild(0).GetComponent<Animator>();
		var pich = m_PicherNode.transform.GetChild(0);

		var anim = pich.GetComponent<Animator>();
		anim.SetBool("IsHiSpeed", false);
		m_CatcherAnim.SetBool("IsWait", false);

		// Relies on the enum order of eDetail: every value at or above HIT1 counts as a hit.
		if( m_GameMain.AutoModeData.m_Detail >= cGameMain.eDetail.HIT1 || m_GameMain.AutoModeData.m_Detail == cGameMain.eDetail.OUT )
		{
    		Vector3[] path = new Vector3[2];
			path[0] = this.gameObject.transform.position;
			path[1] = this.m_AutoBallData[0].transform.position;

			// Directions not listed keep the first target that was set above.
			switch (m_GameMain.AutoModeData.m_BattedBall)
			{
			case cGameLotData.eBATTEDBALL.PITCHER:
			case cGameLotData.eBATTEDBALL.CENTER:
				path[1] = this.m_AutoBallData[0].transform.position;
				break;
			case cGameLotData.eBATTEDBALL.FIRST:
			case cGameLotData.eBATTEDBALL.SECOND:
			case cGameLotData.eBATTEDBALL.RIGHT:
				path[1] = this.m_AutoBallData[1].transform.position;
				break;
			case cGameLotData.eBATTEDBALL.THIRD:
			case cGameLotData.eBATTEDBALL.SHORT:
			case cGameLotData.eBATTEDBALL.LEFT:
				path[1] = this.m_AutoBallData[2].transform.position;
				break;
			}
			var hash = iTween.Hash("path"
    		    , path
    		    , "time", 0.5f
    		    , "easetype"
    		    , iTween.EaseType.linear
    		    , "oncomplete"
 			   	, "CompleteCallbackAutoEnd");
    		iTween.MoveTo(this.gameObject, hash);
		}
		else {

			if (this.m_UsePitcherSkill) {
				m_CatcherAnim.SetTrigger("IsSPCatch");
			}
			else {
				m_CatcherAnim.SetTrigger("IsNormalCatch");
			}

			this.m_UsePitcherSkill = false;
			this.m_TakeBallCatcher = true;

			this.Invoke("CompleteCallbackAutoEnd", 1f);
		}
	}

	/// <summary>
	/// Gives the ball back to the pitcher's hand and lets cGameMain advance the auto-play sequence.
	/// </summary>
	public void CompleteCallbackAutoEnd() {
		this.m_TakeBallCatcher = false;
		this.m_TakeBallPicher = true;
		m_GameMain.AutoDetaileUpdate();
	}

	//高速にする
	public void SetHiSpeedMotion() {
		var pich = m_PicherNode.transform.GetChild(0);
		var anim = pich.GetComponent<Animator>();

		// SLOW sends the pitcher to Wait. Other speeds loop the HiSpeed state, re-cache the hand
		// and put the batter in hi-speed too. The catcher is set to wait in both cases.
		if ( m_GameMain.GameSpeed == cGameMain.eAutoGameSpeed.SLOW ) {
			anim.SetBool("IsHiSpeed", false);
			anim.Play("Wait");
		}
		else {
			anim.Play("HiSpeed");
			anim.SetBool("IsHiSpeed", true);
			m_PicherHand = telvarenUtility.GetChild(m_PicherNode.transform.GetChild(0).FindChild("Root"), "R_hand").gameObject;
			if (m_BatterNode.transform.childCount > 0) {
				var bato = m_BatterNode.transform.GetChild(0);
				var ganim = bato.GetComponent<Animator>();
				ganim.SetBool("IsHiSpeed", true);
			}
		}
		if (m_CatcherNode.transform.childCount > 0) {
			m_CatcherAnim = m_CatcherNode.transform.GetChild(0).GetComponent<Animator>();
            m_CatcherAnim.SetBool("IsWait", true);
		}
	}

	//高速時のピッチャーにモーション
	public void SetHiSpeedMotionPitcher() {
		var pich = m_PicherNode.transform.GetChild(0);
		var anim = pich.GetComponent<Animator>();

		if( m_GameMain.GameSpeed == cGameMain.eAutoGameSpeed.SLOW ) {
			anim.SetBool("IsHiSpeed", false);
			anim.Play("Wait");
		}
		else {
			anim.Play("HiSpeed");
			anim.SetBool("IsHiSpeed", true);
			m_PicherHand = telvarenUtility.GetChild(m_PicherNode.transform.GetChild(0).FindChild("Root"), "R_hand").gameObject;
		}
	}

	public void ResetHiSpeedMotion() {
		var pich = m_PicherNode.transform.GetChild(0);
		var anim = pich.GetComponent<Animator>();
		anim.SetTrigger("IsWait");
		SetPitcherWaitMotion();
	}

	/// <summary>
	/// Clears the fatigue flags and plays Wait, then reapplies the flags from current stamina.
	/// </summary>
	public void SetPitcherMotion() {
		var pich = m_PicherNode.transform.GetChild(0);
		var anim = pich.GetComponent<Animator>();
		anim.SetBool("IsHiSpeed", false);
		
		ResetPitcherWaitMotion();
		SetPitcherWaitMotion();
	}

	public void SetBatterMotion()
	{
		var bato = m_BatterNode.transform.GetChild(0);
		var anim = bato.GetComponent<Animator>();
		anim.SetBool("IsHiSpeed", false);
		var bm = bato.GetComponent<cModelAnimation>();
		bm.StartBattingRoutine();
	}

	//ピッチャースペシャルスキル終了後
	public void SetAfterPitcherSPSKill() {
		// When both finisher entries are positive, cGameMain takes over the transition and no ball
		// is thrown here.
		if (m_GameMain.UesFinisher[0] > 0 && m_GameMain.UesFinisher[1] > 0 ) {
			m_GameMain.SpecilSkillTransition();
		}
		else
		{
			m_TakeBallPicher = false;
			// Restarts the throw from a fixed local position and shows the effect child. The ball
			// then tweens 0.4 s to the catcher like a straight pitch.
			transform.localPosition = new Vector3(0f, 140, -1400f);

			m_CatcherHand = telvarenUtility.GetChild(m_CatcherNode.transform, "L_ball_c").gameObject;

			if( this.transform.childCount > 1 ){
				this.transform.GetChild(1).gameObject.SafeSetActivate(true);
			}

			var path = new Vector3[2];
			path[0] = this.gameObject.transform.position;
			path[1] = m_CatcherHand.transform.position;

			var hash = iTween.Hash("path"
   				, path
   			 	, "time", 0.4f
    			, "easetype"
    			, iTween.EaseType.linear
    			, "oncomplete"
 				, "CompleteCallback");
			
			iTween.MoveTo(this.gameObject, hash);

			var batterNode = m_BatterNode.transform.GetChild(0);
			var bm = batterNode.GetComponent<cModelAnimation>();

			//振りかぶるモーションにするかどうかの分岐
			if (m_GameMain.BatterCommand == cGameLotData.eBATTINGCOMMAND.BUNT) {
				//スイングかカウント　普通
				var animator = batterNode.GetComponent<Animator>();
				animator.Play("ks_bat_k005");
			}
			else if (m_GameMain.BatterCommand == cGameLotData.eBATTINGCOMMAND.FULL
			         || m_GameMain.BatterCommand == cGameLotData.eBATTINGCOMMAND.MEET
			         || m_GameMain.BatterCommand == cGameLotData.eBATTINGCOMMAND.SPECIAL) {

				bm.StartBattingAnimation(3);
			}
			else
			{
				bm.StartBattingAnimation(2);
			}
			// Set last so the following CompleteCallback fires IsSPCatch instead of IsNormalCatch.
			this.m_UsePitcherSkill = true;
		}
	}

	/// <summary>
	/// Picks the pitcher's idle variant from stamina percent: 0 or below means exhaustion, up to 30
	/// means fatigue, and above 30 clears both. For example, 25 sets only IsFatigue.
	/// </summary>
	public void SetPitcherWaitMotion() {
		var a_obj = m_PicherNode.transform.GetChild(0);
		var animator = a_obj.GetComponent<Animator>();

		if (animator.isInitialized == false) {
			animator.Rebind();
		}

		animator.SetBool("IsExhaustion", false);
		animator.SetBool("IsFatigue", false);
		if (m_GameMain.GetPitcherStaminaPercent() <= 0) {
			animator.SetBool("IsFatigue", false);
			animator.SetBool("IsExhaustion", true);
		}
		else if (m_GameMain.GetPitcherStaminaPercent() <= 30) {
			animator.SetBool("IsFatigue", true);
			animator.SetBool("IsExhaustion", false);
		}
	}

	public void ResetPitcherWaitMotion() {
		var a_obj = m_PicherNode.transform.GetChild(0);
		var animator = a_obj.GetComponent<Animator>();
		// Only one flag is cleared. SetPitcherWaitMotion never leaves both true, so this clears
		// whichever one is set.
		if (animator.GetBool("IsExhaustion")) {
			animator.SetBool("IsExhaustion", false);
		}
		else if (animator.GetBool("IsFatigue")) {
			animator.SetBool("IsFatigue", false);
		}
		animator.Play("Wait");
	}

	//ピッチャーの手を設定
	public void SetPitcherHand() {
		m_PicherHand = telvarenUtility.GetChild(m_PicherNode.transform.GetChild(0).FindChild("Root"), "R_hand").gameObject;
	}

	//キャッチャーの手を設定
	public void SetCatcherHand() {
		m_CatcherHand = telvarenUtility.GetChild(m_CatcherNode.transform, "L_ball_c").gameObject;
	}

	/// <summary>
	/// Cycles the stop-motion clip index through 1, 2, 0. From 0 it plays "stopmotion_1", and from
	/// 2 it wraps to "stopmotion_0".
	/// </summary>
	public void SetNormalSpeedMotion() {
		var obj = m_PicherNode.transform.GetChild(0);
		var animator = obj.GetComponent<Animator>();
		NormalSpeedIndex += 1;
		NormalSpeedIndex %= 3;
		var str = "stopmotion_" + NormalSpeedIndex.ToString();
		
		animator.Play(str);
	}

	/// <summary>
	/// Resets all players and clears the batter command to NONE and the auto result flag. A bunting
	/// batter also gets its wait trigger.
	/// </summary>
	public void EndEvent() {
		ResetPicherMotion();
		var bato = m_BatterNode.transform.GetChild(0);
		var banim = bato.GetComponent<Animator>();
		if (m_GameMain.BatterCommand == cGameLotData.eBATTINGCOMMAND.BUNT) {
			banim.SetTrigger("IsWait");
		}
		m_GameMain.BatterCommand = cGameLotData.eBATTINGCOMMAND.NONE;
		m_GameMain.m_bAutoResult = false;
	}
}
