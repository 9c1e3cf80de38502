/*
 * Turns this object to face m_Aim on enable and after every frame, also in edit mode. It zeroes
 * the local roll so the view never tilts.
 */
using UnityEngine;


[ExecuteInEditMode]
public class cCameraAim : MonoBehaviour
{
	[SerializeField]
	private Transform m_Aim;

	private void Start()
	{
	}
	private void OnEnable()
	{
		this.transform.LookAt(this.m_Aim);

		var n = this.transform.localEulerAngles;
		n.z = 0f;
		this.transform.localEulerAngles = n;

	}
	/// <summary>
	/// LateUpdate runs after Update, so the aim follows the target's movement in the same frame.
	/// </summary>
	private void LateUpdate()
	{

		this.transform.LookAt(this.m_Aim);

		var n = this.transform.localEulerAngles;
		n.z = 0f;
		this.transform.localEulerAngles = n;
	}
}
