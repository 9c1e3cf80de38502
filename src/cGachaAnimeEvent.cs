/*
 * Relays animation events to a cSceneGachaController, so animation clips on this object can
 * trigger gacha presentation steps through these parameterless public methods. The controller
 * comes from the inspector or SetGachaClass, or is looked up by scene path on first use.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class cGachaAnimeEvent : MonoBehaviour
{
    [SerializeField]
    private cSceneGachaController gachaClass;
    /// <summary>
    /// Searches by full hierarchy path only while the cached field is null and keeps what it finds;
    /// if the object is missing, each event is skipped and the search repeats on the next call.
    /// </summary>
    private cSceneGachaController p_gachaClass
    {
        get
        {
            if (gachaClass == null)
            {
                GameObject tmp = GameObject.Find("SceneLobby/Variable/Gacha/GachaController");
                if (tmp != null)
                {
                    gachaClass = tmp.GetComponent<cSceneGachaController>();
                }
            }
            return gachaClass;
        }
    }
    public void SetGachaClass(cSceneGachaController gacha_class)
    {
        gachaClass = gacha_class;
    }

    // 演出イベント用
    public void OnGachaAnimeEvent()
    {
        if (p_gachaClass != null)
        {
            p_gachaClass.OnGachaAnimeEvent();
        }
    }

    // 演出イベント用
    public void OnGachaAnimeEventNew()
    {
        if (p_gachaClass != null)
        {
            p_gachaClass.OnGachaAnimeEventNew();
        }
    }

    // 演出イベント用
    public void OnGachaAnimeEventUR()
    {
        if (p_gachaClass != null)
        {
            p_gachaClass.OnGachaAnimeEventUR();
        }
    }

    // 演出イベント用(最後のアニメーションが終わってから開始)
    public void OnGachaAnimeEventNameStart()
    {
        if (p_gachaClass != null)
        {
            p_gachaClass.OnNameAnimeStart();
        }
    }
}
