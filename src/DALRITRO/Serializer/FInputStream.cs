/*
 * Decodes a byte array produced by FOutputStream, advancing a single cursor, so reads must mirror
 * the writer's order exactly. Every read goes through Take, which bounds-checks and moves the
 * cursor. Dynamic values start with a one-byte type id that the SerializerContext maps back to a
 * Type. An FObject is then created and fills itself through ReadExternal, which calls back into
 * this stream for nested fields; any other type goes to ReadValue.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DALRITRO.Serializer
{
	/// <summary>
	/// Reads what FOutputStream writes, in the same order.
	/// </summary>
	public class FInputStream
	{
		private readonly SerializerContext _context;
		private readonly byte[] _bytes;
		/// <summary>
		/// Index of the next unread byte; only Take moves it.
		/// </summary>
		private int _position;

		public FInputStream(byte[] bytes, SerializerContext context)
		{
			_bytes = bytes;
			_context = context;
		}

		private ReadOnlySpan<byte> Take(int count)
		{
			// With 4 bytes left, Take(8) throws EndOfStreamException without moving the cursor; a
			// negative count throws the same way.
			if (count < 0 || _position + count > _bytes.Length)
			{
				throw new EndOfStreamException();
			}
			// The span views the source array, so no bytes are copied.
			var span = new ReadOnlySpan<byte>(_bytes, _position, count);
			_position += count;
			return span;
		}

		public bool ReadBoolean()
		{
			return Take(1)[0] != 0;
		}

		public int ReadInt32()
		{
			return BinaryPrimitives.ReadInt32BigEndian(Take(4));
		}

		public long ReadInt64()
		{
			return BinaryPrimitives.ReadInt64BigEndian(Take(8));
		}

		public float ReadFloat()
		{
			// The float travels as its raw bits in an Int32, so NaN and negative zero survive the
			// round trip.
			return BitConverter.Int32BitsToSingle(ReadInt32());
		}

		public double ReadDouble()
		{
			return BitConverter.Int64BitsToDouble(ReadInt64());
		}

		public string ReadUtfString()
		{
			int length = ReadInt32();
			// -1 is the writer's null marker; any other negative length fails in Take.
			if (length == -1)
			{
				return null;
			}
			return Encoding.UTF8.GetString(Take(length));
		}

		public object ReadEnum(Type type)
		{
			return Enum.ToObject(type, ReadInt32());
		}

		public object ReadStaticObject(Type type)
		{
			if (!ReadBoolean())
			{
				return null;
			}
			return ReadFields(type);
		}

		public object ReadDynamicObject()
		{
			// The byte is reinterpreted as signed to match the sbyte ids in the context; 0 means
			// null, and an unknown id makes GetType throw ArgumentException.
			sbyte id = (sbyte) Take(1)[0];
			if (id == FOutputStream.NullId)
			{
				return null;
			}
			Type type = _context.GetType(id);
			// Registered FObject types are built by their own ReadExternal; every other registered
			// type, including the open List, HashSet and Dictionary definitions, goes through
			// ReadValue.
			return typeof(FObject).IsAssignableFrom(type) ? ReadFields(type) : ReadValue(type);
		}

		public List<T> ReadStaticList<T>(bool isStatic)
		{
			// -1 is null; a count below -1 makes the List constructor throw.
			int count = ReadInt32();
			if (count == -1)
			{
				return null;
			}
			var list = new List<T>(count);
			for (int i = 0; i < count; i++)
			{
				// With isStatic each element is decoded as T without a type id; otherwise each
				// element carries its own id and is cast to T, which throws InvalidCastException
				// on a mismatch.
				list.Add((T) (isStatic ? ReadValue(typeof(T)) : ReadDynamicObject()));
			}
			return list;
		}

		public T[] ReadStaticArray<T>(bool isStatic)
		{
			List<T> list = ReadStaticList<T>(isStatic);
			return list == null ? null : list.ToArray();
		}

		public List<T> ReadDynamicList<T>(bool isStatic)
		{
			// The id is only tested for null; any non-zero id is taken to mean a list follows.
			sbyte id = (sbyte) Take(1)[0];
			return id == FOutputStream.NullId ? null : ReadStaticList<T>(isStatic);
		}

		private object ReadFields(Type type)
		{
			// The type needs a public parameterless constructor and must implement FObject, or
			// creation or the cast throws.
			var value = (FObject) Activator.CreateInstance(type);
			value.ReadExternal(this);
			return value;
		}

		private object ReadValue(Type type)
		{
			if (type == typeof(bool)) { return ReadBoolean(); }
			if (type == typeof(sbyte)) { return (sbyte) Take(1)[0]; }
			if (type == typeof(short)) { return BinaryPrimitives.ReadInt16BigEndian(Take(2)); }
			if (type == typeof(int)) { return ReadInt32(); }
			if (type == typeof(long)) { return ReadInt64(); }
			if (type == typeof(float)) { return ReadFloat(); }
			if (type == typeof(double)) { return ReadDouble(); }
			if (type == typeof(string)) { return ReadUtfString(); }
			if (type.IsEnum) { return ReadEnum(type); }
			if (typeof(FObject).IsAssignableFrom(type)) { return ReadStaticObject(type); }
			// The writer tags arrays and closed lists with typeof(List<>), so such values arrive
			// here and their elements are read, each with its own id, into a List<object>.
			if (type == typeof(List<>)) { return ReadStaticList<object>(false); }
			if (type == typeof(HashSet<>)) { return new HashSet<object>(ReadStaticList<object>(false)); }
			if (type == typeof(Dictionary<,>))
			{
				var map = new Dictionary<object, object>();
				// A dictionary is a count, then alternating keys and values, each with its own
				// type id; Add throws on a duplicate key.
				for (int count = ReadInt32(); count > 0; count--)
				{
					map.Add(ReadDynamicObject(), ReadDynamicObject());
				}
				return map;
			}
			throw new ArgumentException("Cannot read " + type);
		}
	}
}
