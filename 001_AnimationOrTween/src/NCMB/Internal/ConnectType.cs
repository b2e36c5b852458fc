/*
 * Lists the four HTTP methods a request can use.
 */
namespace NCMB.Internal
{
	internal enum ConnectType
	{
		GET,
		POST,
		PUT,
		DELETE
	}
}
