/*
 * Builds and sends one remote call per request. Call serializes the protocol version, the token
 * and session id read from the settings at that moment, the service and method names and each
 * argument into one byte array. It then hands the array to DoCall as a global coroutine. DoCall
 * posts it to the portal host from the settings, decodes the body with the same PORTAL context and
 * invokes exactly one of the two callbacks. Every service object is built with a reference to this
 * client.
 */
using System;
using System.Collections;
using DALRITRO.Serializer;
using Gen;
using UnityEngine;
using UnityEngine.Networking;

namespace DALRITRO.Client
{
	/// <summary>
	/// The game server's services. Each call is one POST to the portal host whose form field "call"
	/// holds, base64, the protocol version, token, session id, service, method and the arguments as
	/// dynamic objects; the answer body is a success flag followed by the result (a dynamic object)
	/// or the error text.
	/// </summary>
	public class UserClient
	{
		public AuthService authService;
		public BanService banService;
		public ChatService chatService;
		public ClientConfigService clientConfigService;
		public ClientLogService clientLogService;
		public CommentService commentService;
		public DevModeService devModeService;
		public ExternalLinkService externalLinkService;
		public FacebookService facebookService;
		public JournalService journalService;
		public NotificationSettingsService notificationSettingsService;
		public PrivacySettingsService privacySettingsService;
		public PublicationService publicationService;
		public PurchaseService purchaseService;
		public PushNotificationClientService pushNotificationClientService;
		public SelfieInviteService selfieInviteService;
		public SocialService socialService;
		public TileService tileService;
		public TowerService towerService;
		public TranslateService translateService;
		public UserProfileSettingsService userProfileSettingsService;

		private readonly IUserClientSettings _settings;

		public UserClient(IUserClientSettings settings)
		{
			_settings = settings;
			authService = new AuthService(this);
			banService = new BanService(this);
			chatService = new ChatService(this);
			clientConfigService = new ClientConfigService(this);
			clientLogService = new ClientLogService(this);
			commentService = new CommentService(this);
			devModeService = new DevModeService(this);
			externalLinkService = new ExternalLinkService(this);
			facebookService = new FacebookService(this);
			journalService = new JournalService(this);
			notificationSettingsService = new NotificationSettingsService(this);
			privacySettingsService = new PrivacySettingsService(this);
			publicationService = new PublicationService(this);
			purchaseService = new PurchaseService(this);
			pushNotificationClientService = new PushNotificationClientService(this);
			selfieInviteService = new SelfieInviteService(this);
			socialService = new SocialService(this);
			tileService = new TileService(this);
			towerService = new TowerService(this);
			translateService = new TranslateService(this);
			userProfileSettingsService = new UserProfileSettingsService(this);
		}

		/// <summary>
		/// args must not be null, because its Length is written; an empty array sends a count of 0
		/// and no argument bytes.
		/// </summary>
		public void Call(string service, string method, object[] args, Action<object> onSuccess, Action<string> onFail)
		{
			// The write order below is the wire layout of a call: version, token, session id,
			// service, method, argument count, then each argument with its own type id.
			var stream = new FOutputStream(SerializerContext.PORTAL);
			stream.WriteInt32((int) SerializerContext.PORTAL.protocolVersion);
			// A null token or session id, which the settings return when none is stored, is
			// written as length -1 and stays distinct from an empty string.
			stream.WriteUtfString(_settings.GetToken());
			stream.WriteUtfString(_settings.GetSessionId());
			stream.WriteUtfString(service);
			stream.WriteUtfString(method);
			stream.WriteInt32(args.Length);
			foreach (object arg in args)
			{
				// Each argument's runtime type (or its array or generic form) must have an id in
				// the PORTAL context, or WriteDynamicObject throws ArgumentException.
				stream.WriteDynamicObject(arg);
			}
			// Serialization errors above throw out of Call before this line, so they never reach
			// onFail.
			Util.SmartCoroutine.StartGlobal(DoCall(stream.ToArray(), onSuccess, onFail));
		}

		private IEnumerator DoCall(byte[] call, Action<object> onSuccess, Action<string> onFail)
		{
			var form = new WWWForm();
			form.AddField("call", Convert.ToBase64String(call));
			// The using declaration disposes the request when the coroutine ends, including the
			// early yield break.
			using var request = UnityWebRequest.Post(_settings.getPortal(), form);
			yield return request.Send();
			// Transport errors and HTTP status 400 or above go to onFail with the engine's error
			// text, and the body is not parsed.
			if (request.isNetworkError || request.responseCode >= 400)
			{
				onFail(request.error);
				yield break;
			}
			var answer = new FInputStream(request.downloadHandler.data, SerializerContext.PORTAL);
			// A non-zero first byte means a dynamic-object result follows; zero means a UTF string
			// with the server's error text. A truncated body throws EndOfStreamException inside
			// the coroutine instead of calling either callback.
			if (answer.ReadBoolean())
			{
				onSuccess(answer.ReadDynamicObject());
			}
			else
			{
				onFail(answer.ReadUtfString());
			}
		}
	}
}
