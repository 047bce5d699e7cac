/*
 * Map feature kinds; unknown is 0 and ToString yields the lowercase names as spelled.
 */
namespace GoMap.Scripts
{
	public enum GOFeatureKind
    {
        unknown,
        water,
        canal,
        drain,
        river,
        stream,
        pedestrian,
        pier,
        rail,
        rail_bridge,
        highway,
        major_road,
        minor_road,
        path,
    }
}
