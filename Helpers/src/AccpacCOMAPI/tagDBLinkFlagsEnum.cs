/*
 * Flag codes for a database link, numbered implicitly: read-write 0, read-only 1, read-uncommitted
 * 2.
 */
using System.Runtime.InteropServices;
namespace AccpacCOMAPI
{
	[TypeIdentifier("4e5368a1-a652-11d2-9b94-00104b71eb3f", "AccpacCOMAPI.tagDBLinkFlagsEnum")]
	public enum tagDBLinkFlagsEnum
	{
		DBLINK_FLG_READWRITE,
		DBLINK_FLG_READONLY,
		DBLINK_FLG_READUNCOMMITTED
	}
}
