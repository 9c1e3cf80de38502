/*
 * ScriptableObject asset holding a list of Name_tab and Name_char string pairs; the Unity editor's
 * Create menu can create it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "nafudatotatie", menuName = "ScriptableObject/Unique/nafudatotatie")]
public class cAdvScriptNafudaData : ScriptableObject
{
    [Serializable]
    public class Param
    {
        public string Name_tab;

        public string Name_char;
    }

    public List<cAdvScriptNafudaData.Param> param = new List<cAdvScriptNafudaData.Param>();
}
