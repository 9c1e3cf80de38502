/*
 * Wraps a byte buffer with a forward-only read cursor that decodes big-endian shorts and ints, a
 * little-endian float, big-endian structs, and length-prefixed blobs, strings and lists. Every
 * read starts at Pointer and advances it by the bytes consumed, so calls must follow the buffer's
 * layout in order. Blob, string and list reads first take a 16-bit big-endian count from
 * ReadShort. An integer ID lets a decoded list of sub-buffers be searched with the static Get.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;


namespace Library.Common
{
    public class cByteArray
    {
        public cByteArray()
        {
            Init();
        }

        public cByteArray(int id)
        {
            Init();
            this.ID = id;
        }

        public cByteArray(byte[] buf)
        {
            this.Set(buf);
        }


        /// <summary>
        /// Read cursor into Buf; each Read method advances it, and Set and Init reset it to 0.
        /// </summary>
        public int Pointer { get; private set; }
        public int Size { get; private set; }
        public byte[] Buf { get; private set; }
        public int ID { get; private set; }

        /// <summary>
        /// Replaces the buffer, records its length in Size and rewinds the cursor.
        /// </summary>
        public void Set(byte[] buf)
        {
            Buf = buf;
            this.Size = buf.Length;
            Pointer = 0;
        }

        public byte[] Get()
        {
            return Buf;
        }

        public void Init()
        {
            Pointer = 0;
        }

        /// <summary>
        /// Appends by copying both arrays into a new buffer; the cursor is left where it was.
        /// </summary>
        public void Add(byte[] buf)
        {
            byte[] newbuf = new byte[Buf.Length + buf.Length];

            int i;
            for (i = 0; i < Buf.Length; i++)
            {
                newbuf[i] = Buf[i];
            }

            for (int j = 0; j < buf.Length; j++)
            {
                newbuf[i] = buf[j];
                i++;
            }
            Buf = newbuf;
        }

        /// <summary>
        /// Replaces Buf with a zero-filled array of the given size without moving the cursor.
        /// </summary>
        public void SetSize(int size)
        {
            Buf = new byte[size];
        }

        /// <summary>
        /// Moves the cursor forward by the given number of bytes; a negative value moves it back.
        /// </summary>
        public void Skip(int address)
        {
            Pointer += address;
        }

        public byte ReadByte()
        {
            return Buf[Pointer++];
        }

        public int ReadUnsighnedByte()
        {
            int i = ReadByte();
            if (i < 0)
            {
                i += 256;
            }
            return i;
        }

        /// <summary>
        /// Big-endian: bytes 0x01 0x02 give 0x0102 = 258.
        /// </summary>
        public short ReadShort()
        {
            return (short)((((Buf[Pointer++]) & 0xff) << 8) | ((Buf[Pointer++]) & 0xff));
        }

        /// <summary>
        /// Little-endian: bytes 0x01 0x02 give 0x0201 = 513.
        /// </summary>
        public short ReadShortSwap()
        {
            return (short)((Buf[Pointer++] & 0xff) | (((Buf[Pointer++]) & 0xff) << 8));
        }


        /// <summary>
        /// Big-endian over four bytes, first byte most significant.
        /// </summary>
        public int ReadInt()
        {
            return ((((Buf[Pointer++]) & 0xff) << 24) | (((Buf[Pointer++])) << 16) | (((Buf[Pointer++])) << 8) | ((Buf[Pointer++]) & 0xff));
        }

        /// <summary>
        /// Unlike the integer reads, the float is decoded little-endian.
        /// </summary>
        public float ReadFloat()
        {
            float f = cBitConverterEx.ToSingle(Buf, Pointer, cBitConverterEx.Endian.Little);
            Pointer += 4;
            return f;
        }

        /// <summary>
        /// Decodes big-endian at the cursor, then advances by the summed marshalled sizes of the
        /// struct's fields, so the step matches the offsets ToStruct used.
        /// </summary>
        public type ReadStruct<type>() where type : struct
        {
            type data = (type)cBitConverterEx.ToStruct(Buf, Pointer, cBitConverterEx.Endian.Big, typeof(type));
            var totalBufSize = 0;
            var fields = typeof(type).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            foreach (var field in fields)
            {
                var typeField = field.FieldType;
                if (!typeField.IsValueType)
                {
                    throw new InvalidOperationException();
                }
                totalBufSize += Marshal.SizeOf(typeField);
            }

            Pointer += totalBufSize;
            return data;
        }

        public void Read(ref byte[] buf)
        {
            for (int i = 0; i < buf.Length; i++)
            {
                buf[i] = this.ReadByte();
            }
        }

        public void read(short[] buf)
        {
            for (int i = 0; i < buf.Length; i++)
            {
                buf[i] = this.ReadShort();
            }
        }

        /// <summary>
        /// A 16-bit length prefix is followed by that many bytes; a prefix with its high bit set
        /// becomes negative, and the array creation then throws OverflowException.
        /// </summary>
        public byte[] ReadBinary()
        {
            byte[] buf = new byte[(int)this.ReadShort()];
            this.Read(ref buf);
            return buf;
        }

        public cByteArray ReadByteArray()
        {
            return new cByteArray(this.ReadBinary());
        }

        public cByteArray[] readByteArrayList()
        {
            cByteArray[] list = new cByteArray[(int)this.ReadShort()];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = this.ReadByteArray();
            }
            return list;
        }

        /// <summary>
        /// Each entry is a 16-bit ID followed by a length-prefixed blob, both read in that order.
        /// </summary>
        public cByteArray[] ReadByteArrayIdList()
        {
            cByteArray[] list = new cByteArray[(int)this.ReadShort()];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = new cByteArray((int)this.ReadShort());
                list[i].Set(this.ReadBinary());
            }
            return list;
        }

        /// <summary>
        /// Uses the same 16-bit length prefix as ReadBinary, with the bytes decoded as UTF-8.
        /// </summary>
        public string ReadStr()
        {
            byte[] buf = new byte[(int)this.ReadShort()];
            this.Read(ref buf);
            return global::System.Text.Encoding.UTF8.GetString(buf);
        }


        public bool ReadBoolean()
        {
            if (this.ReadByte() == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Linear search that returns the first entry whose ID matches, or null if none does.
        /// </summary>
        public static cByteArray Get(cByteArray[] list, int id)
        {
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i].ID == id)
                {
                    return list[i];
                }
            }
            return null;
        }
    }
}
