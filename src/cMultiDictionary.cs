/*
 * A dictionary from each key to a list of values. Add creates a key's list on first use and then
 * appends to it.
 */
using System.Collections.Generic;

/// <summary>
/// １つのキーに複数の値を持つ辞書
/// </summary>
public class cMultiDictionary<TKey, TValue> : Dictionary<TKey, List<TValue>>
{
	/// <summary>
	/// キーの値リストの末尾に追加
	/// </summary>
	public void Add( TKey key, TValue value )
	{
		List<TValue> list;
		if( !TryGetValue( key, out list ) )
		{
			list = new List<TValue>();
			base.Add( key, list );
		}
		list.Add( value );
	}
}
