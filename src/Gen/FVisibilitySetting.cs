/*
 * Who may see something; ALL is value 0 and so the default.
 */
namespace Gen
{
	public enum FVisibilitySetting
	{
		ALL,
		FRIENDS,
		FRIENDS_OF_FRIENDS
	}
}
