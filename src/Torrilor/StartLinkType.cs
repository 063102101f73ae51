/*
 * Names four kinds of start link: web, device, page and redirect.
 */
namespace Torrilor
{
	public enum StartLinkType
	{
		WebLink = 1,
		DeviceLink = 2,
		PageLink = 3,
		RedirectLink = 4
	}
}
