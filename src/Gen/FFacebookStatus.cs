/*
 * Facebook login states; default(FFacebookStatus) is NOT_ENOUGH_PERMISSIONS, not UNDEFINED, as
 * values start at 0.
 */
using DALRITRO.Serializer;

using UnityEngine;

namespace Gen
{
	public enum FFacebookStatus
	{
		NOT_ENOUGH_PERMISSIONS,
		NO_ACCESS_TOKEN,
		LOGGED_IN,
		UNDEFINED
	}
}
