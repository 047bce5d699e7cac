/*
 * Checks how ImgUtils.getCdnImage picks an image address. A usable id gives CdnUrl plus id plus
 * suffix, and a null or rejected id falls back to the portal's /image path by name. Either way
 * cdnVersion is appended, and with no id and no name the result is null.
 */
using Util;
using Xunit;

namespace Dalritro.Tests
{
    public class ImgUtilsTests : IClassFixture<StandInServers>
    {
        private readonly StandInServers servers;

        public ImgUtilsTests(StandInServers servers)
        {
            this.servers = servers;
        }

        [Fact]
        public void ImagesComeFromTheCdnByIdOrFromThePortalByName()
        {
            // The scene from the shared fixture supplies the game context whose CDN address and
            // version are set here.
            var gc = servers.Scene();
            gc.CdnUrl = "http://127.0.0.1:9/cdn";
            gc.CdnVersion = 7;
            var id = "0a1b2c3d-0000-1000-8000-00000000002a";
            var portalImage = Options.PortalHost + "/image/tower.png?cdnVersion=7";

            // The id is followed directly by the "_s" suffix, e.g. ".../cdn/<id>_s?cdnVersion=7".
            Assert.Equal("http://127.0.0.1:9/cdn/" + id + "_s?cdnVersion=7", ImgUtils.getCdnImage(FUUIDUtils.toFUUID(id), "_s", "tower.png"));
            Assert.Equal(portalImage, ImgUtils.getCdnImage(null, "_s", "tower.png"));
            // This id is expected to take the same portal fallback as a null id.
            Assert.Equal(portalImage, ImgUtils.getCdnImage(FUUIDUtils.toFUUID("00000000-0000-1000-0000-000000000004"), "_s", "tower.png"));
            Assert.Null(ImgUtils.getCdnImage(null, "_s", null));
        }
    }
}
