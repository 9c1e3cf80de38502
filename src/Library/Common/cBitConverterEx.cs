/*
 * Decodes fixed-width numbers and reflected structs or classes from byte arrays in a chosen byte
 * order, independent of the machine's own order. Each offset-taking conversion copies a
 * fixed-width slice with GetSubArray, which zero-fills any bytes past the end of the source. The
 * slice-only overload then passes it through Reverse and hands it to BitConverter at offset zero.
 * ToStruct and ToClass switch on the type code: primitives go to these converters, and any other
 * type is built field by field at a running offset that grows by each field's marshalled size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Library.Common
{
    static class cBitConverterEx
    {
        /// <summary>
        /// Byte order of the source data; Reverse compares it with the machine's order to decide
        /// whether the bytes must be flipped.
        /// </summary>
        public enum Endian
        {
            Little,
            Big
        }
        /// <summary>
        /// Offset overloads copy exactly the type's width (1 byte here, 2, 4 or 8 elsewhere)
        /// starting at startIndex, so reading near the end yields zero-filled high or low bytes
        /// instead of an exception.
        /// </summary>
        public static bool ToBoolean(byte[] value, int startIndex, Endian endian)
        {
            var buf = GetSubArray(value, startIndex, 1);
            return ToBoolean(buf, endian);
        }
        /// <summary>
        /// Slice-only overloads expect an array of exactly the type's width, because Reverse flips
        /// the whole array and BitConverter then reads from index 0; a longer array in the
        /// non-native order would be read from its far end.
        /// </summary>
        public static bool ToBoolean(byte[] value, Endian endian)
        {
            return BitConverter.ToBoolean(Reverse(value, endian), 0);
        }
        public static char ToChar(byte[] value, int startIndex, Endian endian)
        {
            var buf = GetSubArray(value, startIndex, 2);
            return ToChar(buf, endian);
        }
        public static char ToChar(byte[] value, Endian endian)
        {
            return BitConverter.ToChar(Reverse(value, endian), 0);
        }

        public static Int16 ToInt16(byte[] value, int startIndex, Endian endian)
        {
            var buf = GetSubArray(value, startIndex, 2);
            return ToInt16(buf, endian);
        }
        public static Int16 ToInt16(byte[] value, Endian endian)
        {
            return BitConverter.ToInt16(Reverse(value, endian), 0);
        }

        public static UInt16 ToUInt16(byte[] value, int startIndex, Endian endian)
        {
            var buf = GetSubArray(value, startIndex, 2);
            return ToUInt16(buf, endian);
        }
        public static UInt16 ToUInt16(byte[] value, Endian endian)
        {
            return BitConverter.ToUInt16(Reverse(value, endian), 0);
        }

        public static Int32 ToInt32(byte[] value, int startIndex, Endian endian)
        {
            var buf = GetSubArray(value, startIndex, 4);
            return ToInt32(buf, endian);
        }
        public static Int32 ToInt32(byte[] value, Endian endian)
        {
            return BitConverter.ToInt32(Reverse(value, endian), 0);
        }


        /// <summary>
        /// Takes everything from startIndex to the end; Math.Max keeps the count at zero when
        /// startIndex is past the end, so the result is then an empty array.
        /// </summary>
        public static Int32[] ToIntArray32(byte[] value, int startIndex, Endian endian)
        {
            var buf = GetSubArray(value, startIndex, Math.Max(0, value.Length - startIndex));
            return ToIntArray32(buf, endian);
        }
        /// <summary>
        /// Steps in 4-byte strides and lets GetSubArray pad the tail, so a 10-byte input gives
        /// three values, the last built from 2 real bytes and 2 zero bytes.
        /// </summary>
        public static Int32[] ToIntArray32(byte[] value,Endian endian)
        {
            List<Int32> list = new List<int>();

            for (int i = 0; i < value.Length; i += 4)
            {
                list.Add(cBitConverterEx.ToInt32(value, i, endian));
            }

            return list.ToArray();
        }

        public static UInt32 ToUInt32(byte[] value, int startIndex, Endian endian)
        {
            var buf = GetSubArray(value, startIndex, 4);
            return ToUInt32(buf, endian);
        }
        public static UInt32 ToUInt32(byte[] value, Endian endian)
        {
            return BitConverter.ToUInt32(Reverse(value, endian), 0);
        }

        public static Int64 ToInt64(byte[] value, int startIndex, Endian endian)
        {
            var buf = GetSubArray(value, startIndex, 8);
            return ToInt64(buf, endian);
        }
        public static Int64 ToInt64(byte[] value, Endian endian)
        {
            return BitConverter.ToInt64(Reverse(value, endian), 0);
        }

        public static UInt64 ToUInt64(byte[] value, int startIndex, Endian endian)
        {
            var buf = GetSubArray(value, startIndex, 8);
            return ToUInt64(buf, endian);
        }
        public static UInt64 ToUInt64(byte[] value, Endian endian)
        {
            return BitConverter.ToUInt64(Reverse(value, endian), 0);
        }

        public static Single ToSingle(byte[] value, int startIndex, Endian endian)
        {
            var buf = GetSubArray(value, startIndex, 4);
            return ToSingle(buf, endian);
        }
        public static Single ToSingle(byte[] value, Endian endian)
        {
            return BitConverter.ToSingle(Reverse(value, endian), 0);
        }

        public static Double ToDouble(byte[] value, int startIndex, Endian endian)
        {
            var buf = GetSubArray(value, startIndex, 8);
            return ToDouble(buf, endian);
        }
        public static Double ToDouble(byte[] value, Endian endian)
        {
            return BitConverter.ToDouble(Reverse(value, endian), 0);
        }


        /// <summary>
        /// Generic wrapper that unboxes the object built by the Type-based ToStruct.
        /// </summary>
        public static T ToStruct<T>(byte[] value, int startIndex, Endian endian) where T : struct
        {
            return (T)ToStruct(value, startIndex, endian, typeof(T));
        }

        /// <summary>
        /// Generic wrapper that casts the object built by the Type-based ToClass.
        /// </summary>
        public static T ToClass<T>(byte[] value, int startIndex, Endian endian) where T : class
        {
            return (T)ToClass(value, startIndex, endian, typeof(T));
        }

        /// <summary>
        /// Rejects any type that is not a class with ArgumentException before decoding.
        /// </summary>
        public static object ToClass(byte[] value, int startIndex, Endian endian, Type type)
        {
            if (!type.IsClass)
            {
                throw new ArgumentException();
            }

            var t = Type.GetTypeCode(type);
            switch (t)
            {
                case TypeCode.Boolean:
                    return ToBoolean(value, startIndex, endian);
                case TypeCode.Byte:
                    return value[startIndex];
                case TypeCode.Char:
                    return ToChar(value, startIndex, endian);
                case TypeCode.Double:
                    return ToDouble(value, startIndex, endian);
                case TypeCode.Int16:
                    return ToInt16(value, startIndex, endian);
                case TypeCode.Int32:
                    return ToInt32(value, startIndex, endian);
                case TypeCode.Int64:
                    return ToInt64(value, startIndex, endian);
                case TypeCode.SByte:
                    return value[startIndex];
                case TypeCode.Single:
                    return ToSingle(value, startIndex, endian);
                case TypeCode.UInt16:
                    return ToUInt16(value, startIndex, endian);
                case TypeCode.UInt32:
                    return ToUInt32(value, startIndex, endian);
                case TypeCode.UInt64:
                    return ToUInt64(value, startIndex, endian);
                default:
                    // Composite decoding creates the instance through Activator.CreateInstance,
                    // which needs a parameterless constructor, then fills instance fields, public
                    // and private, in the order GetFields returns them.
                    var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    var obj = Activator.CreateInstance(type);
                    var offset = 0;

                    foreach (var field in fields)
                    {
                        var structType = field.FieldType;

                        // Reference-typed fields recurse into ToClass and value-typed fields into
                        // ToStruct, both at the current running offset.
                        if (!structType.IsValueType)
                        {
                            var fieldValue = ToClass(value, startIndex + offset, endian, structType);
                            field.SetValue(obj, fieldValue);
                        }
                        else
                        {
                            var fieldValue = ToStruct(value, startIndex + offset, endian, structType);
                            field.SetValue(obj, fieldValue);
                        }
                        // The next field starts right after this one, by its marshalled size; for
                        // example, Int16 then Int32 are read at offsets 0 and 2.
                        offset += Marshal.SizeOf(structType);
                    }
                    return obj;
            }
        }

        /// <summary>
        /// Rejects any type that is not a value type with ArgumentException before decoding.
        /// </summary>
        public static object ToStruct(byte[] value, int startIndex, Endian endian, Type type)
        {
            if (!type.IsValueType)
            {
                throw new ArgumentException();
            }

            var t = Type.GetTypeCode(type);
            switch (t)
            {
                case TypeCode.Boolean:
                    return ToBoolean(value, startIndex, endian);
                case TypeCode.Byte:
                    return value[startIndex];
                case TypeCode.Char:
                    return ToChar(value, startIndex, endian);
                case TypeCode.Double:
                    return ToDouble(value, startIndex, endian);
                case TypeCode.Int16:
                    return ToInt16(value, startIndex, endian);
                case TypeCode.Int32:
                    return ToInt32(value, startIndex, endian);
                case TypeCode.Int64:
                    return ToInt64(value, startIndex, endian);
                case TypeCode.SByte:
                    // Reinterprets the raw byte as signed, so 0xFF becomes -1.
                    return (sbyte)value[startIndex];
                case TypeCode.Single:
                    return ToSingle(value, startIndex, endian);
                case TypeCode.UInt16:
                    return ToUInt16(value, startIndex, endian);
                case TypeCode.UInt32:
                    return ToUInt32(value, startIndex, endian);
                case TypeCode.UInt64:
                    return ToUInt64(value, startIndex, endian);
                default:
                    // The struct is boxed by CreateInstance, so each SetValue below writes into
                    // that same box, which is returned with all fields filled.
                    var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    var obj = Activator.CreateInstance(type);
                    var offset = 0;

                    foreach (var field in fields)
                    {
                        var structType = field.FieldType;

                        // Nested structs may contain only value-type fields; a reference-type
                        // field throws InvalidOperationException.
                        if (!structType.IsValueType)
                        {
                            throw new InvalidOperationException();
                        }

                        // Nested structs recurse here, so their own fields are laid out from this
                        // field's offset.
                        var fieldValue = ToStruct(value, startIndex + offset, endian, structType);
                        field.SetValue(obj, fieldValue);
                        offset += Marshal.SizeOf(structType);
                    }
                    return obj;
            }
        }

        /// <summary>
        /// Always returns a new array of the requested length; for example, a 6-byte source with
        /// startIndex 4 and count 4 copies 2 bytes and leaves the last 2 as zero.
        /// </summary>
        public static byte[] GetSubArray(byte[] src,int startIndex,int count)
        {
            byte[] buf = new byte[count];
            if (src.Length - startIndex < count)
            {
                count = src.Length - startIndex;
            }
            // A startIndex beyond the source length makes count negative, so the all-zero buffer
            // is returned without copying.
            if (count < 0)
            {
                return buf;
            }
            Array.Copy(src, startIndex, buf, 0, count);
            return buf;
        }

        /// <summary>
        /// Returns a reversed copy only when the requested order differs from the machine's;
        /// otherwise the same array instance is returned.
        /// </summary>
        public static byte[] Reverse(byte[] bytes,Endian endian)
        {
            // Because == binds tighter than ^, this reads as IsLittleEndian XOR (endian is
            // Little); on a little-endian machine, Big gives true and triggers the flip.
            if(BitConverter.IsLittleEndian ^ endian == Endian.Little)
            {
                return bytes.Reverse().ToArray();
            }
            return bytes;
        }
    }
}
