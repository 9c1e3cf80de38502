/*
 * Holds the id and name of one list entry. When OnListShousai fires, it hands itself to the
 * controller stored by SetGakuseiPelvetorController, and that controller can then read the id, the
 * name and the sprite of the Image on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class cGakuseiPelvetorItiran : MonoBehaviour {

	public cGakuseiPelvetorItiran() {}

	private cGakuseiPelvetorController pelvetorController { get; set; }
	private int senshuId { get; set; }
	private string shousaiName { get; set; }

	// Use this for initialization
	void Awake () {
		// The id starts at 0 until SetSenshuId replaces it.
		senshuId = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetGakuseiPelvetorController( cGakuseiPelvetorController set_controller )
	{
		this.pelvetorController = set_controller;
	}

	public void SetSenshuId( int set_id )
	{
		this.senshuId = set_id;
	}

	public int GetSenshuId()
	{
		return this.senshuId;
	}

	public void SetShousaiName( string set_name )
	{
		this.shousaiName = set_name;
	}

	public string GetShousaiName()
	{
		return this.shousaiName;
	}

	public Sprite GetShousaiImg()
	{
		// Returns null when this GameObject has no Image component.
		Image image = this.GetComponent<Image>();
		if (image != null)
		{
			return image.sprite;
		}
		return null;
	}

	public void OnListShousai()
	{
		// Does nothing until a controller has been stored.
		if (this.pelvetorController != null)
		{
			pelvetorController.OnOpenShousai( this );
		}
	}
}
