/*
 * User gender choices; MALE holds value 0, the enum's default.
 */
using DALRITRO.Serializer;

using UnityEngine;

namespace Gen
{
	public enum FUserGender
	{
		MALE,
		FEMALE,
		OTHER
	}
}
