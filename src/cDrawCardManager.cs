using System.Collections.Generic;
using UnityEngine;

/// <summary> キーごとの文字列リストのデータ </summary>
[CreateAssetMenu(menuName = "ScriptableObject/StringKeyList", fileName = "StringKeyListSetting")]
public class cStringKeyListSetting : ScriptableObject
{
    /// <summary>
    /// One entry of the list, pairing a key with the strings kept under it.
    /// </summary>
    [System.Serializable]
    public class cInfo
    {
        [SerializeField]
        private string[] m_Value;

        /// <summary> 値 </summary>
        public string[] Value { get { return m_Value; } }

        [SerializeField]
        private string m_Key = string.Empty;

        /// <summary> 
        /// キー 
        /// </summary>
        public string Key { get { return m_Key; } }

        /// <summary>
        /// 値を含むか
        /// </summary>
        /// <param name="value"> 値 </param>
        /// <returns></returns>
        public bool IsContain(string value)
        {
            // m_Value is not null-checked, and an element that is null throws on Equals, so every
            // entry in the asset must be filled in.
            for (int i = 0; i < m_Value.Length; i++)
            {
                // Uses ordinal, case-sensitive string equality; "Abc" and "abc" count as different
                // values.
                if (m_Value[i].Equals(value)) { return true; }
            }

            return false;
        }
    }

    /// <summary>
    /// Lookups walk this list in order, so with duplicate keys only the first entry is ever
    /// consulted.
    /// </summary>
    [SerializeField]
    private List<cInfo> m_Data = new List<cInfo>();

    /// <summary> 指定番号のデータ </summary>
    public cInfo this[int index] { get { return index >= 0 && index < m_Data.Count ? m_Data[index] : null; } }

    /// <summary> キーの数 </summary>
    public int KeyCount { get { return m_Data.Count; } }

    /// <summary>
    /// キーに値が含まれるか
    /// </summary>
    /// <param name="key"> キー </param>
    /// <param name="value"> 値 </param>
    /// <returns></returns>
    public bool IsContain(string key, string value)
    {
        // Stops at the first matching key even when its values do not contain the value; a later
        // entry with the same key is never searched.
        foreach (var item in m_Data)
        {
            // An entry whose Key is null throws here; keys default to an empty string, which
            // avoids this unless data sets them to null.
            if (item.Key.Equals(key)) { return item.IsContain(value); }
        }

        return false;
    }

    /// <summary>
    /// キーが含まれるか
    /// </summary>
    /// <param name="key"> キー </param>
    /// <returns></returns>
    public bool IsContainKey(string key)
    {
        foreach (var item in m_Data)
        {
            if (item.Key.Equals(key)) { return true; }
        }

        return false;
    }
}

/// <summary> 文字列Key-Valueのデータ </summary>
[CreateAssetMenu(menuName = "ScriptableObject/StringKeyValueSetting", fileName = "StringKeyValueSetting")]
public class cStringKeyValueSetting : ScriptableObject
{
    /// <summary>
    /// Key-value pair edited in the inspector; both fields may be null when left blank in the
    /// asset.
    /// </summary>
    [System.Serializable]
    private sealed class cDefine
    {
        [SerializeField]
        private string m_Key;

        /// <summary> 
        /// キー 
        /// </summary>
        public string Key { get { return m_Key; } }

        [SerializeField]
        private string m_Value;

        /// <summary> 値 </summary>
        public string Value { get { return m_Value; } }
    }

    [SerializeField]
    private List<cDefine> m_Define;

    /// <summary>
    /// 値を取得
    /// </summary>
    /// <param name="key"> キー </param>
    /// <returns></returns>
    public string GetValue(string key) 
    {
        // The list is not initialized in code, so an asset saved without entries can leave it
        // null.
        if (m_Define == null) { return null; }

        foreach (var item in m_Define)
        {
            // Operator == on strings compares by value, so a null key matches an entry whose key
            // is null.
            if (item.Key == key) { return item.Value; }
        }

        // Null means the key is absent; an entry whose value is itself null gives the same result.
        return null;
    }
}

/// <summary> 文字列リストのデータ </summary>
[CreateAssetMenu(menuName = "ScriptableObject/StringList", fileName = "StringListSetting")]
public class cStringListSetting : ScriptableObject
{
    [System.Serializable]
    private sealed class cStringList : cReorderableList<string>
    {
    }

    [SerializeField]
    [ReorderableList]
    private cStringList m_Data;

    /// <summary> 文字列一覧 </summary>
    public string[] Data { get { return m_Data != null ? m_Data.Value.ToArray() : null; } }

    /// <summary>
    /// 文字列が含まれるか
    /// </summary>
    /// <param name="str"> 文字列 </param>
    /// <returns></returns>
    public bool IsContains(string str)
    {
        // A missing list and an empty list are both treated as not containing the string.
        if (m_Data == null || m_Data.Value.Count <= 0) { return false; }

        for (int i = 0; i < m_Data.Value.Count; i++)
        {
            if (m_Data.Value[i] == str) { return true; }
        }

        return false;
    }
}

/// <summary> 文字列Key-Valueのデータ </summary>
[CreateAssetMenu(menuName = "ScriptableObject/StringSetting", fileName = "StringSetting")]
public class cStringSetting : ScriptableObject
{
    [System.Serializable]
    private sealed class cDefine
    {
        [SerializeField]
        private string m_Key;

        /// <summary> 
        /// キー 
        /// </summary>
        public string Key { get { return m_Key; } }

        [SerializeField]
        private string m_Value;

        /// <summary> 値 </summary>
        public string Value { get { return m_Value; } }
    }

    [SerializeField]
    private List<cDefine> m_Define;

    /// <summary>
    /// 値を取得
    /// </summary>
    /// <param name="key"> キー </param>
    /// <returns></returns>
    public string GetValue(string key) 
    {
        if (m_Define == null) { return null; }

        foreach (var item in m_Define)
        {
            if (item.Key == key) { return item.Value; }
        }

        return null;
    }
}
