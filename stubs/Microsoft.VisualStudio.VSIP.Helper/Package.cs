// Stand-in for the VSIP helper library's Package: hands each call of the host to the package.
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.VSIP.Helper
{
	public abstract class Package : IVsPackage, IOleCommandTarget
	{
		private static Guid IID_IUnknown = new Guid( "00000000-0000-0000-C000-000000000046" );
		private Microsoft.VisualStudio.OLE.Interop.IServiceProvider site;

		protected object GetService( Type serviceType )
		{
			Guid guidService = serviceType.GUID;
			IntPtr unknown;
			NativeMethods.ThrowOnFailure( site.QueryService( ref guidService, ref IID_IUnknown, out unknown ) );
			try
			{
				return Marshal.GetObjectForIUnknown( unknown );
			}
			finally
			{
				Marshal.Release( unknown );
			}
		}

		#region Package methods
		protected virtual void Initialize()
		{
		}
		protected virtual void Dispose( bool disposing )
		{
		}
		protected abstract void ResetDefaults( uint flags );
		protected abstract int CreateTool( ref Guid guidPersistenceSlot );
		protected abstract object GetAutomationObject( string propName );
		protected abstract VSPROPSHEETPAGE GetPropertyPage( ref Guid guidPage );
		protected abstract bool QueryClose();
		protected abstract int QueryStatus( ref Guid guidCmdGroup, uint cmds, OLECMD[] prgCmds, IntPtr pCmdText );
		protected abstract int Exec( ref Guid guidCmdGroup, uint cmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut );
		#endregion

		#region IVsPackage Members
		int IVsPackage.SetSite( Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp )
		{
			site = psp;
			Initialize();
			return NativeMethods.S_OK;
		}

		int IVsPackage.QueryClose( out int pfCanClose )
		{
			pfCanClose = QueryClose() ? 1 : 0;
			return NativeMethods.S_OK;
		}

		int IVsPackage.Close()
		{
			Dispose( true );
			return NativeMethods.S_OK;
		}

		int IVsPackage.GetAutomationObject( string pszPropName, out object ppDisp )
		{
			ppDisp = GetAutomationObject( pszPropName );
			return NativeMethods.S_OK;
		}

		int IVsPackage.CreateTool( ref Guid rguidPersistenceSlot )
		{
			return CreateTool( ref rguidPersistenceSlot );
		}

		int IVsPackage.ResetDefaults( uint grfFlags )
		{
			ResetDefaults( grfFlags );
			return NativeMethods.S_OK;
		}

		int IVsPackage.GetPropertyPage( ref Guid rguidPage, VSPROPSHEETPAGE[] ppage )
		{
			ppage[0] = GetPropertyPage( ref rguidPage );
			return NativeMethods.S_OK;
		}
		#endregion

		#region IOleCommandTarget Members
		int IOleCommandTarget.QueryStatus( ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText )
		{
			return QueryStatus( ref pguidCmdGroup, cCmds, prgCmds, pCmdText );
		}

		int IOleCommandTarget.Exec( ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut )
		{
			return Exec( ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut );
		}
		#endregion
	}
}
