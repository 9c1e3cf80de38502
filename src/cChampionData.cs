/*
 * Shows a champion school's name and switches on one of two tournament display objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class cChampionData : MonoBehaviour
{

    [SerializeField]
    private Text m_SchoolNameText;

    [SerializeField]
    private GameObject[] m_TournamentObject = new GameObject[2];

	public void SetTournamentObject(int _id)
    {
        // An id of 0 shows only the first object and 1 only the second, and any other id hides
        // both. The array must have at least two entries.
        switch( _id )
        {
            case 0:
                m_TournamentObject[0].SetActive( true );
                m_TournamentObject[1].SetActive( false );
               break;
            case 1:
                m_TournamentObject[0].SetActive( false );
                m_TournamentObject[1].SetActive( true );
                break;
            default:
                m_TournamentObject[0].SetActive( false );
                m_TournamentObject[1].SetActive( false );
                break;
        }
    }

    public void SetSchoolName( string _name )
    {
        m_SchoolNameText.text = _name;
    }
}
