/*
 * Returns sprites from inspector-assigned Image arrays for a ranking display: name plates,
 * position badges and number icons, each picked by rank or number in a shadowed or plain form.
 * Callers use the getters; the class keeps no state beyond the serialized arrays, and Start and
 * Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using HighlightingSystem;
using UnityEngine.SceneManagement;
using HutongGames.PlayMaker.Actions;

public class cSpriteChangeOrder : MonoBehaviour {

    [SerializeField]
    Image[] m_NamePlateShadow; //1位,2位,3-6位、それ以外

    [SerializeField]
    Image[] m_PotisionShadow;

    [SerializeField]
    Image[] m_NumberIcon;

    [SerializeField]
    Image[] m_NamePlate; //1位,2位,3-6位、それ以外

    [SerializeField]
    Image[] m_Potision;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Sorts a rank into one of four slots: 1 goes to 0, 2 to 1, 3 to 6 to 2, and anything else,
    /// including 0, negatives and 7 or more, to 3. For example, rank 5 with the default shadow
    /// returns m_NamePlateShadow[2].
    /// </summary>
    public Sprite GetNamePlateSpr(int _position,bool _shadowon=true)
    {
        if(_shadowon==true) { 
            if (_position == 1)
            {
                return m_NamePlateShadow[0].sprite;
            }
            else if (_position == 2)
            {
                return m_NamePlateShadow[1].sprite;
            }
            else if (_position >= 3 && _position <= 6)
            {
                return m_NamePlateShadow[2].sprite;
            }
            else
            {
                return m_NamePlateShadow[3].sprite;
            }
        }
        else
        {
            if (_position == 1)
            {
                return m_NamePlate[0].sprite;
            }
            else if (_position == 2)
            {
                return m_NamePlate[1].sprite;
            }
            else if (_position >= 3 && _position <= 6)
            {
                return m_NamePlate[2].sprite;
            }
            else
            {
                return m_NamePlate[3].sprite;
            }
        }
    }

    public Sprite GetNumberIconSprite(int _number)
    {
        // Any negative number, for example -1, returns slot 10; numbers at or past the array
        // length throw IndexOutOfRangeException.
        if (_number < 0)
            return m_NumberIcon[10].sprite;
        return m_NumberIcon[_number].sprite;
    }

    /// <summary>
    /// Ranks 1 to 6 use slot rank minus one, and 7 and 8 use slots 7 and 8. Any other rank uses
    /// slot 6, so rank 9 returns index 6 while rank 7 returns index 7.
    /// </summary>
    public Sprite GetPositionSprite(int _position, bool _shadowon = true)
    {
        if (_shadowon == true) { 
            if (_position == 1)
            {
                return m_PotisionShadow[0].sprite;
            }
            else if (_position == 2)
            {
                return m_PotisionShadow[1].sprite;
            }
            else if (_position == 3)
            {
                return m_PotisionShadow[2].sprite;
            }
            else if (_position == 4)
            {
                return m_PotisionShadow[3].sprite;
            }
            else if (_position == 5)
            {
                return m_PotisionShadow[4].sprite;
            }
            else if (_position == 6)
            {
                return m_PotisionShadow[5].sprite;
            }
            else if (_position == 7)
            {
                return m_PotisionShadow[7].sprite;
            }
            else if (_position == 8)
            {
                return m_PotisionShadow[8].sprite;
            }
            else
            {
                return m_PotisionShadow[6].sprite;
            }

        }
        else
        {
            if (_position == 1)
            {
                return m_Potision[0].sprite;
            }
            else if (_position == 2)
            {
                return m_Potision[1].sprite;
            }
            else if (_position == 3)
            {
                return m_Potision[2].sprite;
            }
            else if (_position == 4)
            {
                return m_Potision[3].sprite;
            }
            else if (_position == 5)
            {
                return m_Potision[4].sprite;
            }
            else if (_position == 6)
            {
                return m_Potision[5].sprite;
            }
            else if (_position == 7)
            {
                return m_Potision[7].sprite;
            }
            else if (_position == 8)
            {
                return m_Potision[8].sprite;
            }
            else
            {
                return m_Potision[6].sprite;
            }
        }
    }
}
