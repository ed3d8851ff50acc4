/*
 * Priority codes passed to IAccpacErrors.Put, numbered implicitly from ERRPRI_SEVERROR at 0 to
 * ERRPRI_SECURITY at 4.
 */
using System.Runtime.InteropServices;
namespace AccpacCOMAPI
{
	[TypeIdentifier("4e5368a1-a652-11d2-9b94-00104b71eb3f", "AccpacCOMAPI.tagErrorPriority")]
	public enum tagErrorPriority
	{
		ERRPRI_SEVERROR,
		ERRPRI_MESSAGE,
		ERRPRI_WARNING,
		ERRPRI_ERROR,
		ERRPRI_SECURITY
	}
}
