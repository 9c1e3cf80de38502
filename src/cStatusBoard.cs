/*
 * Drives a player status panel in Unity. Awake caches the cTrainingStatusBoard components of the
 * two boards. OnOpenStatusBoard shows the shadow object and stores the player card. It uses the
 * card's position id to choose which board and which one of four position icons is active, then
 * writes the player's name. OnCloseStatusBoard hides only the shadow object.
 */
using UnityEngine;
using UnityEngine.UI;


public class cStatusBoard : MonoBehaviour
{

    /// <summary>
    /// Card from the most recent open. A null card leaves the position at 0 and the name empty.
    /// </summary>
    cTrainingStatus.cPlayerCardData playerData;

    [SerializeField]
    private GameObject boardObjShadow;
    [SerializeField]
    private GameObject boardObjP;
    [SerializeField]
    private GameObject boardObjB;

    [SerializeField]
    private Image faceImg;
    [SerializeField]
    private Text nameText;

    [SerializeField]
    private GameObject posIcon0;
    [SerializeField]
    private GameObject posIcon1;
    [SerializeField]
    private GameObject posIcon2;
    [SerializeField]
    private GameObject posIcon3;
    [SerializeField]
    private GameObject nenIcon;

    cTrainingStatusBoard statusBoardPicher;
    cTrainingStatusBoard statusBoardBatter;

    // Use this for initialization
    void Awake()
    {
        // Either board object may be left unassigned, in which case its cached component reference
        // stays null.
        if (boardObjP != null)
        {
            statusBoardPicher = boardObjP.GetComponent<cTrainingStatusBoard>();
        }

        if (boardObjB != null)
        {
            statusBoardBatter = boardObjB.GetComponent<cTrainingStatusBoard>();
        }
    }

    void Start()
    {

    }

    public void OnOpenStatusBoard(cTrainingStatus.cPlayerCardData player_data)
    {
        Debug.Log("cStatusBoard openStatusBoard 0");
        // When boardObjShadow is unassigned, the whole open is skipped, including storing
        // player_data.
        if (boardObjShadow)
        {
            boardObjShadow.SetActive(true);
            int position_id = 0;

            playerData = player_data;

            if (playerData != null)
            {
                position_id = playerData.GetPosition();
            }

            // Position 0 shows boardObjP. Every other value, negatives included, shows boardObjB.
            if (position_id == 0)
            {
                if (boardObjP)
                {
                    boardObjP.SetActive(true);
                }
                if (boardObjB)
                {
                    boardObjB.SetActive(false);
                }
            }
            else
            {
                if (boardObjP)
                {
                    boardObjP.SetActive(false);
                }
                if (boardObjB)
                {
                    boardObjB.SetActive(true);
                }
            }

            // The four icons split the position range: 0 shows posIcon0, 1 shows posIcon1, 2 to 5
            // show posIcon2, and 6 or more show posIcon3. For example, position 4 shows only
            // posIcon2, and a negative position shows none.
            if (posIcon0)
            {
                if (position_id == 0)
                {
                    posIcon0.SetActive(true);
                }
                else
                {
                    posIcon0.SetActive(false);
                }
            }

            if (posIcon1)
            {
                if (position_id == 1)
                {
                    posIcon1.SetActive(true);
                }
                else
                {
                    posIcon1.SetActive(false);
                }
            }

            if (posIcon2)
            {
                if (position_id >= 2 && position_id <= 5)
                {
                    posIcon2.SetActive(true);
                }
                else
                {
                    posIcon2.SetActive(false);
                }
            }

            if (posIcon3)
            {
                if (position_id >= 6)
                {
                    posIcon3.SetActive(true);
                }
                else
                {
                    posIcon3.SetActive(false);
                }
            }


            if (nameText)
            {
                nameText.text = "" + (playerData != null ? playerData.GetName() : "");
            }
        }
    }


    /// <summary>
    /// Replaces the displayed name directly, without reading or changing playerData.
    /// </summary>
    public void SetName(string set_name)
    {
        nameText.text = set_name;
    }


    /// <summary>
    /// Only the shadow is deactivated. The boards and icons keep their active state until the next
    /// open resets them.
    /// </summary>
    public void OnCloseStatusBoard()
    {
        if (boardObjShadow)
        {
            boardObjShadow.SetActive(false);
        }
    }


}
