/*
 * Looks up an inspector-filled list of Unity objects by name and type, giving null when the list
 * is missing or nothing matches.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Behaviour/Common/Container")]
public sealed class cContainer : MonoBehaviour
{
	[ReorderableList]
	[SerializeField]
	private cInfo m_Data = null;

	public T GetData<T>( string data_name ) where T : Object
	{
		if( this.m_Data == null || this.m_Data.Value == null ){
			return null as T;
		}

		foreach( Object data in this.m_Data.Value )
		{
			// Only the exact type matches, so subclasses of T never do, and the first hit wins.
			if( data.name.Equals( data_name ) && data.GetType() == typeof( T ) ){
				return data as T;
			}
		}

		return null as T;
	}

	[System.Serializable]
	private sealed class cInfo : cReorderableList<Object>{}
}
