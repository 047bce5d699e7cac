/*
 * Wraps the "TileService" map lookups through the shared client. Each method packs latitude and
 * longitude, plus ranges for the distance query, into a Service.Async. The distance query returns
 * FMapFeatures, while the other two return an FUpdate envelope.
 */
using DALRITRO.Client;
using Gen;
namespace Gen {
public class TileService {
  private readonly UserClient _client;
  public TileService(UserClient client) {
    _client = client;
  }
  public Service.Async<FUpdate> FindFeaturesForUser(double latitude, double longitude) {
    return new Service.Async<FUpdate>(_client, "TileService", "findFeaturesForUser", new object[]{latitude, longitude});
  }
  /// <summary>
  /// The two range ints follow the coordinates, tower range before user range, so the array holds
  /// four entries.
  /// </summary>
  public Service.Async<FMapFeatures> FindFeaturesOnDistance(double latitude, double longitude, int towersVisibilityRange, int userVisibilityRange) {
    return new Service.Async<FMapFeatures>(_client, "TileService", "findFeaturesOnDistance", new object[]{latitude, longitude, towersVisibilityRange, userVisibilityRange});
  }
  public Service.Async<FUpdate> FindTowersForUser(double latitude, double longitude) {
    return new Service.Async<FUpdate>(_client, "TileService", "findTowersForUser", new object[]{latitude, longitude});
  }
}
}
