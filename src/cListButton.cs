/*
 * A list entry that keeps a label, a button and an integer id. Callers set the text and id and
 * read them back through the getters; SetNameText skips the label when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class cListButton : MonoBehaviour {

    [SerializeField]
    private Text nameText = null;

    [SerializeField]
    private Button listButton = null;

    private int id = 0;

	// Update is called once per frame
	void Update () {
	
	}

    public void SetNameText(string set_text)
    {
        if (nameText != null)
        {
            nameText.text = set_text;
        }
    }

    public Button GetButton()
    {
        return listButton;
    }

    public void SetId(int set_id)
    {
        id = set_id;
    }

    public int GetId()
    {
        return id;
    }
}
