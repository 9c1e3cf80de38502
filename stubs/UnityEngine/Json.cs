// Stand-in for the Unity engine (UnityEngine): JsonUtility with Unity's field rules (public or [SerializeField] fields, no properties, no dictionaries).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		// Set while a bundle reads a prefab: an asset field's {"name":..., "type":...} is that entry of the bundle.
		[ThreadStatic] internal static Func<string, Type, Object> s_loadAsset;

		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			// A ScriptableObject type passes this check and gets a new instance below. Unity's
			// FromJson rejects every type derived from UnityEngine.Object, ScriptableObject
			// included, and needs FromJsonOverwrite on an existing instance for those.
			if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Object.NewInstance(type);
			FromJsonOverwrite(json, o);
			return o;
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
			using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
				ReadFields(doc.RootElement, objectToOverwrite, 0);
			}
		}

		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				WriteObject(w, obj, 0);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		// Unity serializes public and [SerializeField] instance fields that are not [NonSerialized], readonly or const.
		internal static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			var chain = new List<Type>();
			for (Type b = t; b != null && b != typeof(object) && b != typeof(Object) && b != typeof(ScriptableObject) && b != typeof(MonoBehaviour); b = b.BaseType) chain.Insert(0, b);
			foreach (var b in chain)
				foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(NonSerializedAttribute))) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					if (!Supported(f.FieldType)) continue;
					yield return f;
				}
		}

		static bool Supported(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !IsList(t.GetElementType()) && Supported(t.GetElementType());
			if (IsList(t)) return !IsList(t.GetGenericArguments()[0]) && Supported(t.GetGenericArguments()[0]);
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsGenericType || typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
			return t.IsSerializable || (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static bool IsList(Type t) => t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

		static void ReadFields(JsonElement e, object target, int depth)
		{
			foreach (var f in SerializedFields(target.GetType()))
			{
				if (!e.TryGetProperty(f.Name, out JsonElement v)) continue;
				try { f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target), depth + 1)); }
				catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException || ex is OverflowException) { }
			}
		}

		static object ReadValue(JsonElement v, Type t, object current, int depth)
		{
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? "" : v.GetRawText();
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
			if (t.IsEnum) return Enum.ToObject(t, v.ValueKind == JsonValueKind.String ? long.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetInt64());
			if (t.IsPrimitive || t == typeof(decimal))
			{
				string s = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
				if (t == typeof(char)) return s.Length > 0 ? s[0] : '\0';
				if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return Convert.ChangeType(double.Parse(s, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
				return Convert.ChangeType(decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
			}
			if (typeof(Object).IsAssignableFrom(t))
				return s_loadAsset != null && v.ValueKind == JsonValueKind.Object && v.TryGetProperty("name", out JsonElement n)
					? s_loadAsset(n.GetString(), v.TryGetProperty("type", out JsonElement c) ? Resources.FindType(c.GetString()) : t) : current;
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
				if (v.ValueKind == JsonValueKind.Array)
					foreach (var item in v.EnumerateArray()) list.Add(ReadValue(item, et, null, depth + 1));
				if (!t.IsArray) return list;
				var arr = Array.CreateInstance(et, list.Count); list.CopyTo(arr, 0); return arr;
			}
			if (depth > 10 || v.ValueKind != JsonValueKind.Object) return current ?? Object.NewInstance(t);
			object o = current ?? Object.NewInstance(t);
			ReadFields(v, o, depth);
			return o;
		}

		static void WriteObject(Utf8JsonWriter w, object o, int depth)
		{
			w.WriteStartObject();
			foreach (var f in SerializedFields(o.GetType()))
			{
				w.WritePropertyName(f.Name);
				WriteValue(w, f.GetValue(o), f.FieldType, depth + 1);
			}
			w.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
		{
			if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
			if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
			if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
			if (t == typeof(float)) { w.WriteRawValue(((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
			if (t == typeof(double)) { w.WriteRawValue(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
			if (t == typeof(char)) { w.WriteNumberValue((char)v); return; }
			if (t.IsPrimitive || t == typeof(decimal)) { w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
			if (typeof(Object).IsAssignableFrom(t))
			{
				w.WriteStartObject(); w.WriteNumber("instanceID", v is Object u && u ? u.GetInstanceID() : 0); w.WriteEndObject(); return;
			}
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				w.WriteStartArray();
				if (v != null) foreach (var item in (IEnumerable)v) WriteValue(w, item, et, depth + 1);
				w.WriteEndArray();
				return;
			}
			if (depth > 10) { w.WriteStartObject(); w.WriteEndObject(); return; }
			WriteObject(w, v ?? Object.NewInstance(t), depth);
		}
	}
}
