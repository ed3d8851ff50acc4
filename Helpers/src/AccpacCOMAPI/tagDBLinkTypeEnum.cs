/*
 * Database link type codes, numbered implicitly: DBLINK_SYSTEM is 0 and DBLINK_COMPANY is 1.
 */
using System.Runtime.InteropServices;
namespace AccpacCOMAPI
{
	[TypeIdentifier("4e5368a1-a652-11d2-9b94-00104b71eb3f", "AccpacCOMAPI.tagDBLinkTypeEnum")]
	public enum tagDBLinkTypeEnum
	{
		DBLINK_SYSTEM,
		DBLINK_COMPANY
	}
}
