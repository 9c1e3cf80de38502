/*
 * Attaches display labels to enum fields and reads them back by reflection. GetLabel returns the
 * label or else the value's name, and the generic overload boxes the value and forwards to it.
 */
using System;
using System.Reflection;

namespace Library.Common
{
	/// <summary>
	/// 列挙値に付けるラベル
	/// </summary>
	[AttributeUsage( AttributeTargets.Field )]
	public sealed class LabeledEnumAttribute : Attribute
	{
		public string Label { get; private set; }

		public LabeledEnumAttribute( string label )
		{
			Label = label;
		}

		/// <summary>
		/// 列挙値のラベル(付いていなければ値の名前)
		/// </summary>
		public static string GetLabel( Enum value )
		{
			if( value == null ) { return string.Empty; }
			string name = value.ToString();
			FieldInfo field = value.GetType().GetField( name, BindingFlags.Public | BindingFlags.Static );
			// An undefined numeric value prints as digits, matches no field and so returns those
			// digits.
			if( field == null ) { return name; }
			var attribute = (LabeledEnumAttribute)Attribute.GetCustomAttribute( field, typeof( LabeledEnumAttribute ) );
			return ( attribute != null ) ? attribute.Label : name;
		}

		public static string GetLabel<T>( T value ) where T : struct, Enum
		{
			return GetLabel( (Enum)(object)value );
		}
	}
}
