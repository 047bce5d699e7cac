/*
 * Wraps the "SelfieInviteService" remote calls through the shared client. Each method only builds
 * a Service.Async with the service name, a lower-camel method name and the arguments in parameter
 * order. Confirm, decline and invite return a bool, and the lookups return an FUpdate envelope of
 * item updates. Lists of users travel as an FUUIDList so they fit in one element of the argument
 * array.
 */
using DALRITRO.Client;
using Gen;
namespace Gen {
public class SelfieInviteService {
  private readonly UserClient _client;
  public SelfieInviteService(UserClient client) {
    _client = client;
  }
  public Service.Async<bool> ConfirmSelfieInvitation(FUUID userId, FUUID towerId) {
    return new Service.Async<bool>(_client, "SelfieInviteService", "confirmSelfieInvitation", new object[]{userId, towerId});
  }
  public Service.Async<bool> DeclineSelfieInvitation(FUUID userId, FUUID towerId) {
    return new Service.Async<bool>(_client, "SelfieInviteService", "declineSelfieInvitation", new object[]{userId, towerId});
  }
  public Service.Async<FUpdate> GetSelfieInviteFriends(FUUID towerId) {
    return new Service.Async<FUpdate>(_client, "SelfieInviteService", "getSelfieInviteFriends", new object[]{towerId});
  }
  public Service.Async<FUpdate> GetSelfieInviteTowers(FUUID userId) {
    return new Service.Async<FUpdate>(_client, "SelfieInviteService", "getSelfieInviteTowers", new object[]{userId});
  }
  /// <summary>
  /// usersId is a single FUUIDList element, followed by towerId, so the array holds two entries.
  /// </summary>
  public Service.Async<FUpdate> GetSendSelfieInviteMessageView(FUUIDList usersId, FUUID towerId) {
    return new Service.Async<FUpdate>(_client, "SelfieInviteService", "getSendSelfieInviteMessageView", new object[]{usersId, towerId});
  }
  /// <summary>
  /// The free-text message is the third positional argument.
  /// </summary>
  public Service.Async<bool> InviteForSelfie(FUUIDList usersId, FUUID towerId, string message) {
    return new Service.Async<bool>(_client, "SelfieInviteService", "inviteForSelfie", new object[]{usersId, towerId, message});
  }
}
}
