/*
 * Destroys its own GameObject when OnDeleteMine is called; Unity removes it after the current
 * frame's update.
 */
using UnityEngine;

public class cMyObjectDestroy : MonoBehaviour {

	public void OnDeleteMine() {
		Destroy( gameObject );
	}
}
