/*
 * Serializes values into an in-memory stream that ToArray copies out once writing is done.
 * Fixed-size numbers are staged in one shared 8-byte scratch buffer, so a single instance must not
 * be written from two threads at once. WriteDynamicObject looks up the type id in the
 * SerializerContext and then chooses FObject.WriteExternal, dictionary, collection or scalar
 * encoding. FObject implementations call back into the same stream for their fields, so nested
 * records are written inline.
 */
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace DALRITRO.Serializer
{
	/// <summary>
	/// Writes the binary form that FInputStream reads: numbers big-endian, strings as an Int32 byte
	/// count (-1 for null) and UTF-8 bytes, static objects after a presence flag, dynamic objects
	/// after their type id (0 for null), collections as an Int32 count (-1 for null).
	/// </summary>
	public class FOutputStream
	{
		/// <summary>
		/// Both streams treat this id as null, so a type registered under 0 would read back as
		/// null.
		/// </summary>
		public const sbyte NullId = 0;

		private readonly SerializerContext _context;
		private readonly MemoryStream _bytes = new MemoryStream();
		/// <summary>
		/// Every number write reuses this buffer and copies it into the stream before returning.
		/// </summary>
		private readonly byte[] _buffer = new byte[8];

		public FOutputStream(SerializerContext context)
		{
			_context = context;
		}

		public byte[] ToArray()
		{
			// Returns a copy of the bytes written so far, so later writes do not change an array
			// already returned.
			return _bytes.ToArray();
		}

		public void WriteBoolean(bool value)
		{
			_bytes.WriteByte(value ? (byte) 1 : (byte) 0);
		}

		public void WriteInt32(int value)
		{
			BinaryPrimitives.WriteInt32BigEndian(_buffer, value);
			_bytes.Write(_buffer, 0, 4);
		}

		public void WriteInt64(long value)
		{
			BinaryPrimitives.WriteInt64BigEndian(_buffer, value);
			_bytes.Write(_buffer, 0, 8);
		}

		public void WriteFloat(float value)
		{
			WriteInt32(BitConverter.SingleToInt32Bits(value));
		}

		public void WriteDouble(double value)
		{
			WriteInt64(BitConverter.DoubleToInt64Bits(value));
		}

		public void WriteUtfString(string value)
		{
			if (value == null)
			{
				// -1 marks null, so an empty string (length 0) stays distinct from null.
				WriteInt32(-1);
				return;
			}
			byte[] utf = Encoding.UTF8.GetBytes(value);
			// The length is the UTF-8 byte count, not the character count: "é" writes 2.
			WriteInt32(utf.Length);
			_bytes.Write(utf, 0, utf.Length);
		}

		public void WriteEnum(Enum value)
		{
			// Convert.ToInt32 throws OverflowException for an enum value outside the Int32 range.
			WriteInt32(Convert.ToInt32(value));
		}

		public void WriteStaticObject(FObject value)
		{
			// One presence byte, then the fields only when present, mirrored by ReadStaticObject.
			WriteBoolean(value != null);
			if (value != null)
			{
				value.WriteExternal(this);
			}
		}

		public void WriteDynamicObject(object value)
		{
			if (value == null)
			{
				_bytes.WriteByte((byte) NullId);
				return;
			}
			Type type = value.GetType();
			// Arrays travel as List<> and closed generics as their open definition; for example, a
			// Dictionary<string, object> is tagged with the id of Dictionary<,>.
			Type wireType = type.IsArray ? typeof(List<>) : type.IsGenericType ? type.GetGenericTypeDefinition() : type;
			// GetId throws ArgumentException for an unregistered wire type, before any content of
			// this value is written.
			_bytes.WriteByte((byte) _context.GetId(wireType));
			if (value is FObject)
			{
				((FObject) value).WriteExternal(this);
			}
			else if (value is IDictionary)
			{
				// Keys and values each carry their own type id, matching the Dictionary<,> branch
				// of the reader.
				WriteInt32(((IDictionary) value).Count);
				foreach (DictionaryEntry entry in (IDictionary) value)
				{
					WriteDynamicObject(entry.Key);
					WriteDynamicObject(entry.Value);
				}
			}
			else if (wireType != type)
			{
				// Arrays and generic collections other than dictionaries land here; their elements
				// are copied to a list and written, each with its own id.
				WriteStaticCollection(((IEnumerable) value).Cast<object>().ToList(), false);
			}
			else
			{
				// Plain types such as int or string are written bare after their id.
				WriteValue(value, type);
			}
		}

		/// <summary>
		/// With isStatic the elements are written as the declared T, else each carries its type id.
		/// </summary>
		public void WriteStaticCollection<T>(ICollection<T> collection, bool isStatic)
		{
			// Null is written as -1 and empty as 0, so the reader can tell them apart.
			if (collection == null)
			{
				WriteInt32(-1);
				return;
			}
			WriteInt32(collection.Count);
			foreach (T element in collection)
			{
				if (isStatic)
				{
					// Static elements get no id, so the reader must decode with the same T; a null
					// element of an FObject T still gets its presence byte.
					WriteValue(element, typeof(T));
				}
				else
				{
					WriteDynamicObject(element);
				}
			}
		}

		public void WriteDynamicCollection<T>(ICollection<T> collection, bool isStatic)
		{
			// The id of List<> is written whatever the collection type, so ReadDynamicList reads
			// it back as a list.
			_bytes.WriteByte((byte) (collection == null ? NullId : _context.GetId(typeof(List<>))));
			if (collection != null)
			{
				WriteStaticCollection(collection, isStatic);
			}
		}

		/// <summary>
		/// Handles scalars, strings, enums and FObjects only; any collection type throws
		/// ArgumentException here.
		/// </summary>
		private void WriteValue(object value, Type type)
		{
			if (type == typeof(bool)) { WriteBoolean((bool) value); }
			else if (type == typeof(sbyte)) { _bytes.WriteByte((byte) (sbyte) value); }
			else if (type == typeof(short)) { BinaryPrimitives.WriteInt16BigEndian(_buffer, (short) value); _bytes.Write(_buffer, 0, 2); }
			else if (type == typeof(int)) { WriteInt32((int) value); }
			else if (type == typeof(long)) { WriteInt64((long) value); }
			else if (type == typeof(float)) { WriteFloat((float) value); }
			else if (type == typeof(double)) { WriteDouble((double) value); }
			else if (type == typeof(string)) { WriteUtfString((string) value); }
			else if (type.IsEnum) { WriteEnum((Enum) value); }
			else if (typeof(FObject).IsAssignableFrom(type)) { WriteStaticObject((FObject) value); }
			else { throw new ArgumentException("Cannot write " + type); }
		}
	}
}
