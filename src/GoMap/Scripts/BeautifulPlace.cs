/*
 * Named map places and zones; None is 0, the default, and inserting a member renumbers every later
 * one.
 */
namespace GoMap.Scripts
{
    public enum BeautifulPlace
    {
        None,
        KievLevoberezhnaya,
        KievIsland,
        KievBortnichi,
        GreekComplex,
        Alert,
        BangkonAirport,
        Lewistown,
        Zone180Lat,
        Zone85Lon,
        ZoneS85Lon,
        Boundary1516N,
        Boundary1516S,
        Boundary1415N,
        Boundary1415S,
        Sosnovoe1516N,
        Yakutsk,
        SanPaulo
    }
}
