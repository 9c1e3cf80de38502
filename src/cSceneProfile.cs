/*
 * A cScene that adds no behaviour beyond its base. Notify reads the connection type of
 * ConnectFinished entries from scene subjects and then always returns base.Notify. OnInitialize
 * advances the state machine with TRANSITION after a successful base initialisation.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Library.AssetBundles;
using Library.Common;
using Library.DesignPattern;


[AddComponentMenu("Scripts/Scene/SceneProfile")]
[DisallowMultipleComponent]
public sealed class cSceneProfile : cScene
{

    public override bool Notify(cMonoBehaviourEx subject)
    {
        if( subject != null )
        {
            if( subject.SubjectData != null )
            {
                // Only scene subjects have their data entries inspected; everything else passes
                // straight to base.Notify.
                if( subject is cScene )
                {
                    for(int idx = 0; idx < subject.SubjectData.Count(); ++idx )
                    {
                        cSubjectData.cData data = subject.SubjectData[idx];

                        switch( data.Command )
                        {
                            case telvarenDefine.eSendType.ConnectFinished:
                                cServerConnectManager.eConnectType eType = (cServerConnectManager.eConnectType)data.Argument[0];

                                break;
                        }
                    }
                }
            }
        }

        return (base.Notify(subject));
    }

    protected override bool OnInitialize()
    {
        // 初回呼び出し.
        if(base.OnInitialize())
        {
            // Runs only when base initialisation returns true; the method itself reports true in
            // both cases.
            TransitionFSM("TRANSITION");
        }

        return (true);
    }
}
