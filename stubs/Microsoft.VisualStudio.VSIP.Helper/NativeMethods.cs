// Stand-in for the VSIP helper library's HRESULT helpers and OLE constants.
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.VSIP.Helper
{
	public static class NativeMethods
	{
		public const int S_OK = 0;

		public static bool Failed( int hr )
		{
			return hr < 0;
		}

		/// <summary>
		/// Throws the exception of a failing HRESULT.
		/// </summary>
		public static void ThrowOnFailure( int hr )
		{
			Marshal.ThrowExceptionForHR( hr );
		}
	}

	public static class OleConst
	{
		public const uint OLECMDERR_E_UNKNOWNGROUP = 0x80040104;
	}
}
