/*
 * Builds image URLs: static images from the portal host and per-id images from the CDN. Both are
 * tagged with the current CDN version as a query parameter, so a version change produces new URLs.
 */
using Gen;
using DALRITRO.Main;

namespace Util
{
    public class ImgUtils
    {
        private static readonly FUUID EMPTY_IMAGE = FUUIDUtils.toFUUID("00000000-0000-1000-0000-000000000004");

        public static string getStaticImage(string fileName)
        {
            return Options.PortalHost + "/image/" + fileName + "?cdnVersion=" + GameContext.i.CdnVersion;
        }

        /// <summary>
        /// A null id or the EMPTY_IMAGE id uses the static fallback name, or returns null when no
        /// fallback is given. Otherwise the URL is CdnUrl, then the dashed id text, then
        /// sizeSuffix.
        /// </summary>
        public static string getCdnImage(FUUID imageId, string sizeSuffix, string staticFallback)
        {
            if (imageId == null || FUUIDUtils.equals(imageId, EMPTY_IMAGE))
            {
                return staticFallback != null ? getStaticImage(staticFallback) : null;
            }
            return GameContext.i.CdnUrl + "/" + FUUIDUtils.toString(imageId) + sizeSuffix + "?cdnVersion="+GameContext.i.CdnVersion;
        }
    }
}
