/*
 * Holds two lists of text entries behind properties; the constructor runs Init so neither list
 * starts null, and Log prints every entry of both lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

[System.Serializable]
public class cGachaTextData
{
	[SerializeField]
	private List<cGachaTextDataBase> teikyou = null;
	public List<cGachaTextDataBase> teikyouData {
		get {
			return teikyou;
		}
		set {
			teikyou = value;
		}
	}
	[SerializeField]
	private List<cGachaTextDataBase> shousai = null;
	public List<cGachaTextDataBase> shousaiData {
		get {
			return shousai;
		}
		set {
			shousai = value;
		}
	}

	public cGachaTextData()
	{
		Init();
	}
	/// <summary>
	/// Only null lists are replaced, so a repeated call keeps existing entries.
	/// </summary>
	public void Init()
	{
		if( teikyouData == null ){
			teikyouData = new List<cGachaTextDataBase>();
		}
		if( shousaiData == null ){
			shousaiData = new List<cGachaTextDataBase>();
		}
	}
	public void Log()
	{
		// A null list is skipped rather than iterated.
		if( teikyouData != null ){
			for( int i=0 ; i<teikyouData.Count ; i++ ){
				teikyouData[i].Log();
			}
		}
		if( shousaiData != null ){
			for( int i=0 ; i<shousaiData.Count ; i++ ){
				shousaiData[i].Log();
			}
		}
	}
}
