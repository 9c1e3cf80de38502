// Stand-in for msgpack-cs's MsgPack.ObjectPacker: hands the work to the MessagePack 2.5.307 package
// (contractless resolver, private members allowed), so objects travel as maps keyed by member name.
// Types that contractless cannot build (no parameterless constructor, and maybe none matching their members)
// go through MemberMapFormatter: the same map of member names, read back into an uninitialised instance.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;

namespace MsgPack
{
	public class ObjectPacker
	{
		static readonly MessagePackSerializerOptions Options = MessagePackSerializerOptions.Standard.WithResolver(
			CompositeResolver.Create(NoConstructorResolver.Instance, ContractlessStandardResolverAllowPrivate.Instance));

		public byte[] Pack(object o) { return MessagePackSerializer.Serialize(o == null ? typeof(object) : o.GetType(), o, Options); }

		public T Unpack<T>(byte[] buf) { return MessagePackSerializer.Deserialize<T>(buf, Options); }
	}

	sealed class NoConstructorResolver : IFormatterResolver
	{
		public static readonly NoConstructorResolver Instance = new NoConstructorResolver();
		public IMessagePackFormatter<T> GetFormatter<T>() { return Cache<T>.Formatter; }

		static class Cache<T>
		{
			public static readonly IMessagePackFormatter<T> Formatter = Needed(typeof(T)) ? new MemberMapFormatter<T>() : null;
		}

		static bool Needed(Type t)
		{
			if (t.IsAbstract || t.IsArray || t.IsEnum || t.IsPrimitive || t.IsPointer || typeof(System.Collections.IEnumerable).IsAssignableFrom(t)) return false;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null;
		}
	}

	sealed class MemberMapFormatter<T> : IMessagePackFormatter<T>
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, MemberInfo> Members = Collect();

		static Dictionary<string, MemberInfo> Collect()
		{
			var d = new Dictionary<string, MemberInfo>();
			for (var t = typeof(T); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(Flags).Where(f => !f.IsDefined(typeof(CompilerGeneratedAttribute)) && !f.IsDefined(typeof(IgnoreMemberAttribute))))
					if (!d.ContainsKey(f.Name)) d[f.Name] = f;
				foreach (var p in t.GetProperties(Flags).Where(p => p.GetIndexParameters().Length == 0 && p.GetMethod != null && p.SetMethod != null && !p.IsDefined(typeof(IgnoreMemberAttribute))))
					if (!d.ContainsKey(p.Name)) d[p.Name] = p;
			}
			return d;
		}

		static Type TypeOf(MemberInfo m) { var f = m as FieldInfo; return f != null ? f.FieldType : ((PropertyInfo)m).PropertyType; }

		public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
		{
			if (value == null) { writer.WriteNil(); return; }
			writer.WriteMapHeader(Members.Count);
			foreach (var kv in Members)
			{
				writer.Write(kv.Key);
				var f = kv.Value as FieldInfo;
				MessagePackSerializer.Serialize(TypeOf(kv.Value), ref writer, f != null ? f.GetValue(value) : ((PropertyInfo)kv.Value).GetValue(value), options);
			}
		}

		public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
		{
			if (reader.TryReadNil()) return default(T);
			object o = RuntimeHelpers.GetUninitializedObject(typeof(T));
			int n = reader.ReadMapHeader();
			for (int i = 0; i < n; i++)
			{
				MemberInfo m;
				if (!Members.TryGetValue(reader.ReadString(), out m)) { reader.Skip(); continue; }
				var v = MessagePackSerializer.Deserialize(TypeOf(m), ref reader, options);
				var f = m as FieldInfo;
				if (f != null) f.SetValue(o, v); else ((PropertyInfo)m).SetValue(o, v);
			}
			return (T)o;
		}
	}
}
