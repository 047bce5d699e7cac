/*
 * Integer X and Y access; updateXY takes an untyped object.
 */
namespace net.dalnotro.ssg.game.coordinates
{
    public interface BaseXY
    {
        int getX();
        int getY();
        void updateXY(object xy);
    }
}
