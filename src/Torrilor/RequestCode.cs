/*
 * Request codes for permission prompts; Location tags the location access request.
 */
namespace Torrilor
{
	public enum RequestCode
	{
		Location = 1
	}
}
