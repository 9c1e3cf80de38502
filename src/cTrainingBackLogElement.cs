//============================================================
//
//          cTrainingBackLogElement
//
//============================================================
using UnityEngine;

using UnityEngine.UI;

public class cTrainingBackLogElement : MonoBehaviour {

    [SerializeField]
    Text    nameText;
    [SerializeField]
    Text    messageText;

    void Awake() {
    }

    void Update() {
    }

    /// <summary>
    /// Blanks both labels before a row receives its texts.
    /// </summary>
    public void Init() {
        SetNameText(    string.Empty );
        SetMessageText( string.Empty );
    }

    /// <summary>
    /// A missing Text reference is skipped, so a row with only one label still works.
    /// </summary>
    public void SetNameText( string set_text ) {
        if( nameText != null ) {
            nameText.text = set_text;
        }
    }
    public void SetMessageText( string set_text ) {
        if( messageText != null ) {
            messageText.text = set_text;
        }
    }
};
