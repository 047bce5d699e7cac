/*
 * Request status, listener, progress query, and a shared static InstantFail flag, false unless
 * set.
 */
namespace Service
{
	public enum RequestStatus
	{
		START,
		SUCCESS,
		FAIL
	}

	public interface RequestListener
	{
		void Notify(RequestStatus status);
	}

	public interface IGetProgress
	{
		float GetProgress();
	}

	public static class AsyncParams
	{
		public static bool InstantFail = false;
	}
}
