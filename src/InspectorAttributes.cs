using UnityEngine;

/// <summary>
/// インスペクター上で１行にまとめて表示する(Point/SizeF等)
/// </summary>
public sealed class CompactAttribute : PropertyAttribute { }

/// <summary>
/// インスペクター上で並べ替え可能なリストとして表示する(cReorderableList)
/// </summary>
public sealed class ReorderableListAttribute : PropertyAttribute { }

/// <summary>
/// 値が設定されたらインスペクターから隠す
/// </summary>
public sealed class DisappearAttachedFieldAttribute : PropertyAttribute { }
