using System;

/// <summary>
/// Hosts the client talks to. Init takes the portal host from the DALRITRO_PORTAL_HOST environment
/// variable when it is set; otherwise the value already here stays.
/// </summary>
public static class Options
{
    public static string PortalHost = "http://portal.game.example";

    public static void Init()
    {
        string host = Environment.GetEnvironmentVariable("DALRITRO_PORTAL_HOST");
        if (host != null)
        {
            PortalHost = host;
        }
    }
}
