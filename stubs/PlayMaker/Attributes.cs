// Stand-in for PlayMaker's action attributes (HutongGames.PlayMaker). They only mark fields and classes
// for the editor. There is deliberately no PlayMaker TooltipAttribute: the actions use Unity's.
using System;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// Only a few of PlayMaker's UIHint values are declared here; the real enum has many more, such
	/// as Tag, Layer and TextArea.
	/// </summary>
	public enum UIHint { None, Variable, FsmName, FsmBool, FsmFloat, FsmGameObject, Method, Script }

	public sealed class UIHintAttribute : Attribute { public UIHintAttribute(UIHint hint) { Hint = hint; } public UIHint Hint { get; } }
	public sealed class ActionCategoryAttribute : Attribute { public ActionCategoryAttribute(string category) { Category = category; } public string Category { get; } }
	public sealed class ActionSectionAttribute : Attribute { public ActionSectionAttribute(string section) { Section = section; } public string Section { get; } }
	public sealed class RequiredFieldAttribute : Attribute { }
	public sealed class CheckForComponentAttribute : Attribute { public CheckForComponentAttribute(Type type) { Type = type; } public Type Type { get; } }
	public sealed class HasFloatSliderAttribute : Attribute { public HasFloatSliderAttribute(float min, float max) { Min = min; Max = max; } public float Min { get; } public float Max { get; } }
	public sealed class CompoundArrayAttribute : Attribute
	{
		public CompoundArrayAttribute(string name, string firstArrayName, string secondArrayName) { Name = name; FirstArrayName = firstArrayName; SecondArrayName = secondArrayName; }
		public string Name { get; }
		public string FirstArrayName { get; }
		public string SecondArrayName { get; }
	}
}
