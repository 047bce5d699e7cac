/*
 * Pairs a protocol version with a two-way map between CLR types and one-byte wire ids. The streams
 * call GetId when writing a dynamic value and GetType when reading one. The reverse map is built
 * once in the constructor, and PORTAL is the shared instance made from the generated class table.
 */
using System;
using System.Collections.Generic;

namespace DALRITRO.Serializer
{
	/// <summary>
	/// A protocol: its version and the registry of wire type ids that the streams tag dynamic
	/// objects with.
	/// </summary>
	public class SerializerContext
	{
		public static readonly SerializerContext PORTAL = new SerializerContext(Gen.FGameObjects.ProtocolVersion, Gen.FGameObjects.CLASSES);

		public readonly uint protocolVersion;

		private readonly Dictionary<Type, sbyte> _ids;
		private readonly Dictionary<sbyte, Type> _types = new Dictionary<sbyte, Type>();

		public SerializerContext(uint protocolVersion, Dictionary<Type, sbyte> classes)
		{
			this.protocolVersion = protocolVersion;
			// The table is kept by reference; entries added later reach GetId but not GetType.
			_ids = classes;
			foreach (var entry in classes)
			{
				// If two types share an id, the later one in enumeration order wins here, so
				// reading that id yields only one of them.
				_types[entry.Value] = entry.Key;
			}
		}

		public sbyte GetId(Type type)
		{
			sbyte id;
			if (!_ids.TryGetValue(type, out id))
			{
				throw new ArgumentException("No wire id for " + type);
			}
			return id;
		}

		public Type GetType(sbyte id)
		{
			Type type;
			if (!_types.TryGetValue(id, out type))
			{
				throw new ArgumentException("Unknown wire id " + id);
			}
			return type;
		}
	}
}
