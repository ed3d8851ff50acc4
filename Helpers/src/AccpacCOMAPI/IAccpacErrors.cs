/*
 * Declares a COM interop interface over a collection of error messages. Item is marked as its
 * default member, so the DispId 0 method acts as the indexed accessor returning one message as a
 * string, alongside Count, Clear and Put.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace AccpacCOMAPI
{
	[CompilerGenerated]
	[Guid("3B8AC495-BF95-11D2-9BB0-00104B71EB3F")]
	[ComImport]
	[TypeIdentifier]
	[DefaultMember("Item")]
	public interface IAccpacErrors
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Clear();

		[DispId(2)]
		int Count
		{
			[DispId(2)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		[DispId(0)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string Item([In] int Index);

		/// <summary>
		/// Params is an optional VARIANT passed by reference; when omitted, Source, ErrCode and
		/// HelpFile default to empty strings and HelpContextID to -1.
		/// </summary>
		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Put([In][MarshalAs(UnmanagedType.BStr)] string Msg, [In] tagErrorPriority Priority, [MarshalAs(UnmanagedType.Struct)] [Optional] [In] ref object Params, [In][MarshalAs(UnmanagedType.BStr)] string Source = "", [In][MarshalAs(UnmanagedType.BStr)] string ErrCode = "", [In][MarshalAs(UnmanagedType.BStr)] string HelpFile = "", [In] int HelpContextID = -1);
	}
}
