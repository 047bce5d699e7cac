/*
 * Reports client events as Service.Async requests under the service name "ClientLogService", every
 * one typed with object because none of them declares a typed result. Each method packs its
 * parameters into an object array in declared order, together with the shared client and a
 * camelCase method name. Several events pass values such as an SMS provider name or profile fields
 * as plain strings, and numbers such as a birth date or screen size as double.
 */
namespace Gen {
	public class ClientLogService
	{
		/// <summary>
		/// The one client all log requests are built with; readonly, so it can't be swapped after
		/// construction.
		/// </summary>
		private readonly DALRITRO.Client.UserClient _client;

		public ClientLogService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		/// <summary>
		/// Events with nothing to report send an empty argument array.
		/// </summary>
		public Service.Async<object> AvatarLoaded()
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"avatarLoaded",
				new object[]{});
		}

		/// <summary>
		/// The double goes into the argument array as given; any conversion from a date to this
		/// number has to happen before the call.
		/// </summary>
		public Service.Async<object> BirthDateChanged(double birthDate)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"birthDateChanged",
				new object[]{birthDate});
		}

		public Service.Async<object> CodeSmsReceived()
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"codeSmsReceived",
				new object[]{});
		}

		public Service.Async<object> CodeVerificationSuccessful(string smsProvider)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"codeVerificationSuccessful",
				new object[]{smsProvider});
		}

		/// <summary>
		/// Three strings go in the order smsProvider, countryCode, phoneNumber, so the phone number
		/// is sent separately from its country code.
		/// </summary>
		public Service.Async<object> EnterPhonePressed(string smsProvider, string countryCode, string phoneNumber)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"enterPhonePressed",
				new object[]{smsProvider, countryCode, phoneNumber});
		}

		public Service.Async<object> FirstNameChanged(string firstName)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"firstNameChanged",
				new object[]{firstName});
		}

		public Service.Async<object> GaidReceived(string gaid)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"gaidReceived",
				new object[]{gaid});
		}

		public Service.Async<object> GenderChanged(string gender)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"genderChanged",
				new object[]{gender});
		}

		public Service.Async<object> LastNameChanged(string lastName)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"lastNameChanged",
				new object[]{lastName});
		}

		public Service.Async<object> LogNewsFeed(FNewsFeedLog newsFeedLog)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"logNewsFeed",
				new object[]{newsFeedLog});
		}

		public Service.Async<object> LogShare(FUUID id, string type, string url)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"logShare",
				new object[]{id, type, url});
		}

		public Service.Async<object> PhoneVerifierFailed()
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"phoneVerifierFailed",
				new object[]{});
		}

		/// <summary>
		/// Five values of mixed types share one object array in parameter order: two strings, a
		/// double, a string and a bool.
		/// </summary>
		public Service.Async<object> RegisterPressed(string firstName, string lastName, double birthDate, string gender, bool avatarPresent)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"registerPressed",
				new object[]{firstName, lastName, birthDate, gender, avatarPresent});
		}

		/// <summary>
		/// Differs from RequestedPermission1 by the extra leading userId string. The two use
		/// distinct method names, "requestedPermission" and "requestedPermission1", so they are
		/// separate requests rather than overloads of one name.
		/// </summary>
		public Service.Async<object> RequestedPermission(string userId, string permission, bool granted)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"requestedPermission",
				new object[]{userId, permission, granted});
		}

		public Service.Async<object> RequestedPermission1(string permission, bool granted)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"requestedPermission1",
				new object[]{permission, granted});
		}

		/// <summary>
		/// Carries both provider names in a single event, current first, then new.
		/// </summary>
		public Service.Async<object> ResendCode(string currentSmsProvider, string newSmsProvider)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"resendCode",
				new object[]{currentSmsProvider, newSmsProvider});
		}

		/// <summary>
		/// The codeAutofill bool travels beside the provider name as the second entry.
		/// </summary>
		public Service.Async<object> ShowCodeScreen(string smsProvider, bool codeAutofill)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"showCodeScreen",
				new object[]{smsProvider, codeAutofill});
		}

		public Service.Async<object> ShowPhoneScreen(string smsProvider)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"showPhoneScreen",
				new object[]{smsProvider});
		}

		public Service.Async<object> ShowUserDataScreen()
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"showUserDataScreen",
				new object[]{});
		}

		/// <summary>
		/// Ten values are sent in this exact order. StartApplication1 sends the same list without
		/// userId and clientPlatform, under its own method name "startApplication1".
		/// </summary>
		public Service.Async<object> StartApplication(string deviceId, string userId, string clientPlatform, string clientPlatformVersion, double screenWidth, double screenHeight, double screenDpi, string phoneModel, string iosIfa, string iosIfv)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"startApplication",
				new object[]{deviceId, userId, clientPlatform, clientPlatformVersion, screenWidth, screenHeight, screenDpi, phoneModel, iosIfa, iosIfv});
		}

		public Service.Async<object> StartApplication1(string deviceId, string clientPlatformVersion, double screenWidth, double screenHeight, double screenDpi, string phoneModel, string iosIfa, string iosIfv)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"startApplication1",
				new object[]{deviceId, clientPlatformVersion, screenWidth, screenHeight, screenDpi, phoneModel, iosIfa, iosIfv});
		}

		public Service.Async<object> VerifyCodePressed(string smsProvider)
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"verifyCodePressed",
				new object[]{smsProvider});
		}

		public Service.Async<object> WrongSmsCode()
		{
			return new Service.Async<object>(_client,
				"ClientLogService",
				"wrongSmsCode",
				new object[]{});
		}


	}
}
