/*
 * Stores an id from SetAnimeId and, on the next Update, writes that id plus one into the "animeId"
 * int variable of this object's PlayMakerFSM, then clears the pending flag.
 */
using UnityEngine;
using HutongGames.PlayMaker;


public class cAdvEmotion : MonoBehaviour {

	private bool animeUpdateFlg;
	private int animeId;

	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if( animeUpdateFlg )
		{
			UpdateAnime();
		}
	}


	public void UpdateAnime()
	{
		PlayMakerFSM _fsm = GetComponent<PlayMakerFSM>();
		if ( _fsm != null){
			_fsm.FsmVariables.GetFsmInt("animeId").Value = this.animeId + 1;
		}
		animeUpdateFlg = false;
	}
	public void SetAnimeId(int set_id)
	{
		this.animeId = set_id;
		animeUpdateFlg = true;
	}
}
