/*
 * Destroys its own GameObject whenever it becomes enabled.
 */
using UnityEngine;

public class cBallPathObject : MonoBehaviour {
    private void OnEnable()
    {
        GameObject.DestroyObject(this.gameObject);
    }
}
