/*
 * Declares the hooks called before and after item setup, for each item update and when the centre
 * item changes.
 */
using UnityEngine;

/// <summary>
/// cInfiniteScrollから項目の準備を受け取る
/// </summary>
public interface IInfiniteScrollSetup
{
	void OnForwardSetupItems();
	void OnPostSetupItems();
	void OnUpdateItem( int itemCount, GameObject obj );
	void OnCenterChanging( GameObject obj );
}
