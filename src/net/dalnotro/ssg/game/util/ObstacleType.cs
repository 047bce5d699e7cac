/*
 * Enum-like set of eight obstacle kinds for path-finding cells, each with a wall flag that is true
 * for the six wall variants and false for EMPTY and IMPASSABLE. The static constructor registers
 * the values with EnumBase. PathObstacles.ToString maps each ordinal to one display character, so
 * the ordinals must keep this order.
 */
using System;
using Sharpen;

namespace net.dalnotro.ssg.game.util
{
	[System.Serializable]
	public sealed class ObstacleType : EnumBase
	{
		public static readonly ObstacleType EMPTY = new net.dalnotro.ssg.game.util.ObstacleType(0, "EMPTY", false);
		public static readonly ObstacleType IMPASSABLE = new net.dalnotro.ssg.game.util.ObstacleType(1, "IMPASSABLE", false);
		public static readonly ObstacleType WALL = new net.dalnotro.ssg.game.util.ObstacleType(2, "WALL", true);
		public static readonly ObstacleType WALL_T = new net.dalnotro.ssg.game.util.ObstacleType(3, "WALL_T", true);
		public static readonly ObstacleType WALL_X = new net.dalnotro.ssg.game.util.ObstacleType(4, "WALL_X", true);
		public static readonly ObstacleType WALL_SELECTED = new net.dalnotro.ssg.game.util.ObstacleType(5, "WALL_SELECTED", true);
		public static readonly ObstacleType WALL_T_SELECTED = new net.dalnotro.ssg.game.util.ObstacleType(6, "WALL_T_SELECTED", true);
		public static readonly ObstacleType WALL_X_SELECTED = new net.dalnotro.ssg.game.util.ObstacleType(7, "WALL_X_SELECTED", true);
		public readonly bool wall;
		static ObstacleType()
		{
			EnumBase.RegisterValues<net.dalnotro.ssg.game.util.ObstacleType>(values());
		}

		private ObstacleType(int ordinal, string name, bool wall)
			: base(ordinal, name)
		{
			this.wall = wall;
		}

		/// <summary>
		/// Builds a new array on each call, in ordinal order.
		/// </summary>
		public static net.dalnotro.ssg.game.util.ObstacleType[] values()
		{
			return new net.dalnotro.ssg.game.util.ObstacleType[] { EMPTY, IMPASSABLE, WALL, WALL_T, WALL_X, WALL_SELECTED, WALL_T_SELECTED, WALL_X_SELECTED };
		}
	}
}
