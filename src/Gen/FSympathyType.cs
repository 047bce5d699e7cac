/*
 * Sympathy kinds, one-way or mutual, new or existing; NO_SYMPATHY is default.
 */
using DALRITRO.Serializer;

using UnityEngine;

namespace Gen
{
	public enum FSympathyType
	{
		NO_SYMPATHY,
		NEW_ONE_DIRECTION,
		EXISTING_ONE_DIRECTION,
		NEW_MUTUAL,
		EXISTING_MUTUAL
	}
}
