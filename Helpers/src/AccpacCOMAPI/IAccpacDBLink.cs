/*
 * Declares a COM interop interface whose members are called through the DispId on each. The three
 * transaction calls each return an int and pass an int back through pTransLevel. OpenView2 takes a
 * view ID as a BSTR and returns an AccpacView.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace AccpacCOMAPI
{
	[CompilerGenerated]
	[Guid("DFF32BD3-AA35-11D2-9B9C-00104B71EB3F")]
	[ComImport]
	[TypeIdentifier]
	public interface IAccpacDBLink
	{
		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int TransactionBegin(out int pTransLevel);

		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int TransactionCommit(out int pTransLevel);

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int TransactionRollback(out int pTransLevel);

		/// <summary>
		/// pExtErrInfo is an optional out VARIANT, and the returned view is marshalled as a COM
		/// interface.
		/// </summary>
		[DispId(32)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AccpacView OpenView2([In][MarshalAs(UnmanagedType.BStr)] string ViewID, [MarshalAs(UnmanagedType.Struct)] [Optional] [DefaultParameterValue(0)] out object pExtErrInfo);
	}
}
