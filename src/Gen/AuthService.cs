/*
 * Exposes the remote auth calls through one shared UserClient. Each method does no work of its
 * own: it builds a Service.Async<T> from the client, the fixed service name "AuthService", a
 * lower-camel remote method name and an object array holding the arguments in parameter order. Any
 * sending, waiting or error handling happens inside Service.Async, not here.
 */
using DALRITRO.Client;
using Gen;
namespace Gen {
public class AuthService {
  private readonly UserClient _client;
  public AuthService(UserClient client) {
    _client = client;
  }
  /// <summary>
  /// The three strings go into the array positionally as deviceId, providerParam, provider, so
  /// swapping parameters here changes what the remote side receives.
  /// </summary>
  public Service.Async<string> GetAppToken(string deviceId, string providerParam, string provider) {
    return new Service.Async<string>(_client, "AuthService", "getAppToken", new object[]{deviceId, providerParam, provider});
  }
  public Service.Async<FCountryCodesUpdate> GetCountryCodes() {
    return new Service.Async<FCountryCodesUpdate>(_client, "AuthService", "getCountryCodes", new object[]{});
  }
  public Service.Async<string> GetFirebaseToken() {
    return new Service.Async<string>(_client, "AuthService", "getFirebaseToken", new object[]{});
  }
  public Service.Async<FUpdate> LoginUser(FLoginUserData loginUserData) {
    return new Service.Async<FUpdate>(_client, "AuthService", "loginUser", new object[]{loginUserData});
  }
  /// <summary>
  /// Ping and RegisterUser are typed with object, so callers get no declared result type from them.
  /// </summary>
  public Service.Async<object> Ping() {
    return new Service.Async<object>(_client, "AuthService", "ping", new object[]{});
  }
  public Service.Async<string> RefreshToken(string phone, string deviceId) {
    return new Service.Async<string>(_client, "AuthService", "refreshToken", new object[]{phone, deviceId});
  }
  public Service.Async<object> RegisterUser(FCreateUserData createUserData) {
    return new Service.Async<object>(_client, "AuthService", "registerUser", new object[]{createUserData});
  }
}
}
