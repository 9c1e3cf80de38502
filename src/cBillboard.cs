/*
 * Each LateUpdate, when a target is set, this turns the object in one of two ways. It either faces
 * the target's position on the horizontal plane or copies the target's own forward. It then
 * reapplies the earlier Z angle unless that is disabled.
 */
using UnityEngine;

[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Behaviour/Common/Billboard")]
public class cBillboard : cMonoBehaviourEx
{
	[SerializeField]
	private Transform m_Target = null;
	[SerializeField]
	private bool m_AxisOnlyY = false;
	[SerializeField]
	private bool m_DisableRotateZ = false;

	public Transform Target
	{
		set
		{
			m_Target = value;
		}
	}

	public bool IsAxisOnlyY
	{
		set
		{
			m_AxisOnlyY = value;
		}
	}

	public bool IsDisableRotateZ
	{
		set
		{
			m_DisableRotateZ = value;
		}
	}

	protected override void LateUpdate()
	{
		if( m_Target == null ){
			return;
		}

		// Read before forward is assigned, since that assignment rebuilds the whole rotation and
		// would lose this roll.
		float angle_z = m_pInfo.Transform.eulerAngles.z;
		Vector3 vec = m_Target.position - m_pInfo.Transform.position;

		if ( m_AxisOnlyY )
		{
			vec.y = 0.0f;

			m_pInfo.Transform.forward = vec.normalized;
		}
		else
		{
			m_pInfo.Transform.forward = m_Target.forward;
		}

		if( !m_DisableRotateZ )
		{
			this.SetLocalAngleZ( angle_z );
		}
	}
}
