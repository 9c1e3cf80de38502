/*
 * Loads a numbered asset bundle prefab and places an instance of it under a canvas object.
 * LoadSongData builds an asset name from the id and asks the asset bundle manager to load it, with
 * this component as the receiver. The manager reports back through Notify, which creates the
 * GameObject, reattaches its shaders and parents it. After that the component destroys itself.
 */
using UnityEngine;
using System;
using Library.Common;

public class cSongData : cMonoBehaviourEx
{
    readonly string ASSET_PATH = "song/";
    readonly string ASSET_NAME = "schoolsong";
    [SerializeField]
    private GameObject m_CanvasFiled;
    private GameObject m_SongObject;

    public void LoadSongData(int _id)
    {
        if (_id < 0)
        {
            return;
        }
        // The id is padded to three digits, so id 7 requests ASSET_NAME followed by 007 inside the
        // ASSET_PATH folder.
        string path = ASSET_NAME + _id.ToString("000");

        // No request is made when the database has no config for that path, so nothing is created
        // and the component stays.
        cAssetBundleManager.cRequestConfig config = cSystem.DatabaseMgr.GetAssetBundleRequestConfig(ASSET_PATH + path);
        if (config != null)
        {
            cSystem.AssetBundleMgr.RequestLoad<GameObject>(this, ASSET_PATH  + path, path, config);
        }
    }

    void SetSongData()
    {
        this.m_SongObject.transform.SetParent(this.m_CanvasFiled.transform);
        this.m_SongObject.transform.localScale = Vector3.one;
        this.m_SongObject.transform.localEulerAngles = Vector3.zero;

        // Destroys only this component, not the song object, so later notifications are no longer
        // handled here.
        GameObject.Destroy(this);
    }

    public override bool Notify( cMonoBehaviourEx subject )
    {
        // This check is true once the component has been destroyed, for example after SetSongData.
        if( !this ){ return false; }

        if( subject && subject.SubjectData != null && subject is cAssetBundleManager )
        {
            // Only GetAssetBundle commands are handled. The first argument must be a GameObject,
            // otherwise a warning logs its actual type.
            for( int i = 0; i < subject.SubjectData.Count(); ++i )
            {
                // 送信データ抽出
                telvarenDefine.eSendType Command = subject.SubjectData[i].Command;

                switch( Command )
                {
                    case telvarenDefine.eSendType.GetAssetBundle:
                        {
                            System.Object tObject;
                            GameObject tGameObject;

                            // 予期したユーザーデータが格納されているか判定
                            tObject = subject.SubjectData[i].Argument[0];
                            if( tObject != null )
                            {
                                tGameObject = subject.SubjectData[i].Argument[0] as GameObject;
                                if( tGameObject != null )
                                {
                                    this.m_SongObject = cSystem.PrefabFty.Create( tGameObject );
                                    telvarenUtility.ReattachGraphicShader( this.m_SongObject, true, true );
                                    this.SetSongData();
                                }
                                else
                                {
                                    Debug.LogWarning( "[WARNING] ModelAutoBind => モデル情報が異なっています。("+ subject.SubjectData[i].Argument[0].GetType() +")" ); 
                                }
                            }
                         
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        // Runs for every subject, including ones that carried no GetAssetBundle data.
        if( telvarenUtility.CheckNotifyConnectError( subject ) == false ){ return false; }        

        return base.Notify( subject );
    }
}
