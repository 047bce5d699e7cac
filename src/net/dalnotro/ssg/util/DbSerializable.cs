/*
 * Attribute with no members; it only marks what it is applied to.
 */
using System;

namespace net.dalnotro.ssg.util
{
	public class DbSerializable : System.Attribute
	{
	}
}
