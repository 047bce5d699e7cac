/*
 * Defines a fixed set of four path actions as singleton instances with ordinals 0 to 3 (MOVE,
 * DISPERSE, JUMP, ATTACK), built on EnumBase.
 */
namespace net.dalnotro.ssg.game.util
{
    using Sharpen;
    using System;

    [Serializable]
    public sealed class PathAction : EnumBase
    {
        private PathAction(int ordinal, string name) : base(ordinal, name)
        {
        }

        public static readonly PathAction MOVE;
        public static readonly PathAction DISPERSE;
        public static readonly PathAction JUMP;
        public static readonly PathAction ATTACK;
        static PathAction()
        {
            MOVE = new PathAction(0, "MOVE");
            DISPERSE = new PathAction(1, "DISPERSE");
            JUMP = new PathAction(2, "JUMP");
            ATTACK = new PathAction(3, "ATTACK");
            // This runs after all four assignments, so values() hands RegisterValues no null
            // entries.
            RegisterValues<PathAction>(values());
        }

        public static PathAction[] values()
        {
            return new PathAction[] { MOVE, DISPERSE, JUMP, ATTACK };
        }
    }
}
