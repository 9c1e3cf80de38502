// Stand-in for PlayMaker's FSM variables (HutongGames.PlayMaker): NamedVariable and the Fsm* types with
// Value and the implicit conversions src/ uses, FsmVar (a variable or constant handed around untyped)
// and FsmVariables (an FSM's variables looked up by name).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class NamedVariable
	{
		protected NamedVariable() { }
		protected NamedVariable(string name) { Name = name; }
		public string Name { get; set; } = "";
		/// <summary>Bound to an FSM variable rather than holding a constant; with no name this is "None".</summary>
		public bool UseVariable { get; set; }
		public bool IsNone { get { return UseVariable && string.IsNullOrEmpty(Name); } }
		public abstract object RawValue { get; set; }
		public abstract Type ValueType { get; }
		public override string ToString() { return Name + "=" + RawValue; }
	}

	public abstract class NamedVariable<T> : NamedVariable
	{
		protected NamedVariable() { }
		protected NamedVariable(string name) : base(name) { }
		public T Value { get; set; }
		public override object RawValue { get { return Value; } set { Value = value == null ? default(T) : (T)value; } }
		public override Type ValueType { get { return typeof(T); } }
	}

	public class FsmBool : NamedVariable<bool>
	{
		public FsmBool() { }
		public FsmBool(string name) : base(name) { }
		public static implicit operator FsmBool(bool v) { return new FsmBool { Value = v }; }
	}

	public class FsmInt : NamedVariable<int>
	{
		public FsmInt() { }
		public static implicit operator FsmInt(int v) { return new FsmInt { Value = v }; }
	}

	public class FsmFloat : NamedVariable<float>
	{
		public FsmFloat() { }
		public FsmFloat(string name) : base(name) { }
		public static implicit operator FsmFloat(float v) { return new FsmFloat { Value = v }; }
	}

	public class FsmString : NamedVariable<string>
	{
		public FsmString() { Value = ""; }
		public static implicit operator FsmString(string v) { return new FsmString { Value = v }; }
	}

	public class FsmColor : NamedVariable<Color>
	{
		public FsmColor() { }
		public static implicit operator FsmColor(Color v) { return new FsmColor { Value = v }; }
	}

	public class FsmGameObject : NamedVariable<GameObject>
	{
		public FsmGameObject() { }
		public FsmGameObject(string name) : base(name) { }
		public static implicit operator FsmGameObject(GameObject v) { return new FsmGameObject { Value = v }; }
	}

	public class FsmVector2 : NamedVariable<Vector2>
	{
		public FsmVector2() { }
		public static implicit operator FsmVector2(Vector2 v) { return new FsmVector2 { Value = v }; }
	}

	public class FsmVector3 : NamedVariable<Vector3> { public FsmVector3() { } }
	public class FsmQuaternion : NamedVariable<Quaternion> { public FsmQuaternion() { } }
	public class FsmRect : NamedVariable<Rect> { public FsmRect() { } }
	public class FsmMaterial : NamedVariable<Material> { public FsmMaterial() { } }
	public class FsmTexture : NamedVariable<Texture> { public FsmTexture() { } }
	public class FsmObject : NamedVariable<UnityEngine.Object> { public FsmObject() { } }

	/// <summary>A variable of any type, or a constant of a given type when no variable is set.</summary>
	public class FsmVar
	{
		object value;
		readonly Type type;

		public FsmVar() { }

		public string variableName;
		public NamedVariable NamedVar { get; set; }
		public Type RealType { get { return NamedVar != null ? NamedVar.ValueType : type; } }
		public void UpdateValue() { if (NamedVar != null) value = NamedVar.RawValue; }
		public object GetValue() { return value; }
		public void SetValue(object v) { value = v; if (NamedVar != null) NamedVar.RawValue = v; }
	}

	public class FsmVariables
	{
		readonly List<NamedVariable> variables = new List<NamedVariable>();

		/// <summary>Declares variables of the FSM (what the editor stores in scene data).</summary>
		public void Add(params NamedVariable[] vars) { variables.AddRange(vars); }

		public NamedVariable[] GetAllNamedVariables() { return variables.ToArray(); }
		public FsmGameObject[] GameObjectVariables { get { return variables.OfType<FsmGameObject>().ToArray(); } }
		/// <summary>The variable of that name, or null.</summary>
		public NamedVariable GetVariable(string name) { return variables.Find(v => v.Name == name); }

		// The typed lookups give a fresh variable that belongs to no FSM when there is none of that name and type.
		public FsmBool GetFsmBool(string name) { return Get<FsmBool>(name); }
		public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
		public FsmFloat GetFsmFloat(string name) { return Get<FsmFloat>(name); }
		public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }

		T Get<T>(string name) where T : NamedVariable, new()
		{
			foreach (var v in variables) { var t = v as T; if (t != null && v.Name == name) return t; }
			return new T { Name = name };
		}
	}
}
