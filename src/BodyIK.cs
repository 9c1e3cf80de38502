/*
 * Keeps both feet at set offsets from this object's position, using the Animator's IK pass.
 * OnAnimatorIK reads the animated foot bones and hands them to UpdateFootIk and
 * UpdateFootRotationIk, which move each IK goal and set its weight to m_GoalVal. animator_ is
 * cached in Start, which must run before the first IK callback.
 */
using UnityEngine;

public class BodyIK : MonoBehaviour{

	//足の位置
	public Vector3 m_LeftHeelOffset;
	public Vector3 m_RightHeelOffset;
	//足の向き
	public Vector3 m_LeftRotationOffset;
	public Vector3 m_RightRotationOffset;

	private Animator animator_;
	
	//足のボーンのTransform
	Transform leftFoot {
		get {return animator_.GetBoneTransform (HumanBodyBones.LeftFoot);}
	}
	Transform rightFoot {
		get {return animator_.GetBoneTransform (HumanBodyBones.RightFoot);}
	}
	Transform leftLowerLeg {
		get {return animator_.GetBoneTransform (HumanBodyBones.LeftLowerLeg);}
	}
	Transform rightLowerLeg {
		get {return animator_.GetBoneTransform (HumanBodyBones.RightLowerLeg);}
	}
	Transform leftUpperLeg {
		get {return animator_.GetBoneTransform (HumanBodyBones.LeftUpperLeg);}
	}
	Transform rightUpperLeg {
		get {return animator_.GetBoneTransform (HumanBodyBones.RightUpperLeg);}
	}

	/// <summary>
	/// Also gates the IK: any value above 1 skips all foot IK.
	/// </summary>
	public float m_GoalVal = 1;

	// Use this for initialization
	void Start () {
	
		//Animator取得
		animator_ = GetComponent<Animator> ();

	}
	
	void OnAnimatorIK()
	{
		/*足補正ここから*/
		
		//足のポジション取得
		Vector3 leftHeelPos = leftFoot.position;
		Vector3 rightHeelPos = rightFoot.position;

		Vector3 leftFootPos = leftUpperLeg.position;
		Vector3 rightFootPos = rightUpperLeg.position;

		if (m_GoalVal <= 1 ){
			UpdateFootIk(AvatarIKGoal.LeftFoot, leftHeelPos, m_LeftHeelOffset);
			UpdateFootIk(AvatarIKGoal.RightFoot, rightHeelPos, m_RightHeelOffset);
			UpdateFootRotationIk(AvatarIKGoal.LeftFoot, m_LeftRotationOffset);
			UpdateFootRotationIk(AvatarIKGoal.RightFoot, m_RightRotationOffset);
			/*足補正ここまで*/
		}
	}
	
	void UpdateFootIk(AvatarIKGoal goal, Vector3 pos, Vector3 nextpos)
	{
		Vector3 vec = nextpos + this.transform.position;
		// Example: object at (0,0,0), offset (0,0.1,0), bone at (0,0.05,0) gives (0,0.05,0), which
		// is added to the current goal.
		Vector3 result = vec - pos;

		animator_.SetIKPosition(goal, animator_.GetIKPosition(goal) + result);
		animator_.SetIKPositionWeight(goal, m_GoalVal);
	}

	void UpdateFootRotationIk(AvatarIKGoal goal, Vector3 rotation) {
		
		Quaternion qua = Quaternion.LookRotation(rotation);
		
		animator_.SetIKRotationWeight(goal,m_GoalVal);
		animator_.SetIKRotation (goal,qua);

	}

}
