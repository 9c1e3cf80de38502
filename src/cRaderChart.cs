/*
 * Drives a six-piece radar chart: Start gives each piece's cMeshCreater the shared scale length
 * and full levels of 1, and SetRaderData then writes six values into those levels.
 */
using UnityEngine;

public class cRaderChart : MonoBehaviour {

	public GameObject[] m_RaderObject;
	public float		m_RaderScaleLength;

	// Use this for initialization
	void Start () {
		 cMeshCreater script;

		for( int i=0; i<6; i++ ){
			script = m_RaderObject[i].GetComponent<cMeshCreater>();
			if( script != null ){
				script.m_RaderScaleLength = m_RaderScaleLength;
				if( script.m_Level != null ){
					script.m_Level[0] = 1.0f;
					script.m_Level[1] = 1.0f;
				}
			}
			script = null;
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetRaderData( float[] _data  ){

		//放射状の頂点の位置
		int [,] raderIndex = new int [,]{
			{ 0, 5 },
			{ 5, 4 },
			{ 4, 3 },
			{ 3, 2 },
			{ 2, 1 },
			{ 1, 0 },
		};


		cMeshCreater script;

		// Value i sets level 0 of piece raderIndex[i,0] and level 1 of piece raderIndex[i,1]; for
		// example value 1 goes to pieces 5 and 4, so adjacent pieces share each value.
		for( int i=0; i<6; i++ ){
			script = m_RaderObject[raderIndex[ i,0 ]].GetComponent<cMeshCreater>();
			if( script != null ){
				script.m_Level[0] = _data[i];
			}
			script = null;

			script = m_RaderObject[raderIndex[ i,1 ]].GetComponent<cMeshCreater>();
			if( script != null ){
				script.m_Level[1] = _data[i];
			}
			script = null;
		}
	}
}
