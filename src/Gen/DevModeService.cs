/*
 * Wraps the "DevModeService" remote calls the same way as the other service classes. Each method
 * only packages the shared client, the service name, a lower-camel method name and the positional
 * argument array into a Service.Async<object>. None of these calls declares a typed result.
 */
using DALRITRO.Client;
using Gen;
namespace Gen {
public class DevModeService {
  private readonly UserClient _client;
  public DevModeService(UserClient client) {
    _client = client;
  }
  public Service.Async<object> ChangePosition(double latitude, double longitude) {
    return new Service.Async<object>(_client, "DevModeService", "changePosition", new object[]{latitude, longitude});
  }
  public Service.Async<object> PauseAndReset() {
    return new Service.Async<object>(_client, "DevModeService", "pauseAndReset", new object[]{});
  }
  public Service.Async<object> Resume() {
    return new Service.Async<object>(_client, "DevModeService", "resume", new object[]{});
  }
  /// <summary>
  /// millis is a long, so the array element is a boxed long even when an int value is passed.
  /// </summary>
  public Service.Async<object> TimeJump(long millis) {
    return new Service.Async<object>(_client, "DevModeService", "timeJump", new object[]{millis});
  }
  /// <summary>
  /// The payload is a signed byte array placed as a single array element.
  /// </summary>
  public Service.Async<object> UploadConfig(sbyte[] bytes) {
    return new Service.Async<object>(_client, "DevModeService", "uploadConfig", new object[]{bytes});
  }
}
}
