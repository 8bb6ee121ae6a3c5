/*
 * Implements a Visual Studio package that offers one menu command and one singleton tool window,
 * and supplies product details for the splash screen and about box. When the command in the
 * package's command group is executed, Exec calls ShowToolWindow. ShowToolWindow asks CreateTool
 * to build the window only while windowFrame is still null, then shows the stored frame.
 * QueryStatus reports that command as supported and enabled. The IVsInstalledProduct members
 * return fixed resource IDs, strings from the resource manager, and the assembly version.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.VSIP.Helper;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.VSIP;
using System.Windows.Forms;
using Telrino.Common.Utilities;
using System.Resources;


namespace Telrino.OnTimeVSNet
{
	[DefaultRegistryRoot( "Software\\Microsoft\\VisualStudio\\8.0" )]

	[ProvideMenuResource( 1000, 1 )]
	[ProvideToolWindow( "OnTime VS.Net" , typeof( Telrino.OnTimeVSNet.OnTimeVSNetControl ) )]
	[Guid("C0AC6297-F630-47bb-9916-FDDACF509F36")]
	[InstalledProductRegistration( UseInterface=true )]
	[RegisterLoadKey("Standard", "v5.3", "OnTime 2005 for VS.NET", "Telrino, LLC", 106)]
	public class OnTimeVSNet : Microsoft.VisualStudio.VSIP.Helper.Package, Microsoft.VisualStudio.Shell.Interop.IVsInstalledProduct {
		private const int bitmapResourceID = 300;

		/// <summary>
		/// Set only through the out parameter of CreateToolWindow in CreateTool. ShowToolWindow
		/// tests it for null so the window is built once, and Dispose clears it.
		/// </summary>
		private Microsoft.VisualStudio.Shell.Interop.IVsWindowFrame windowFrame;
		/// <summary>
		/// Loaded in the constructor, so ProductDetails and OfficialName can read their strings
		/// from it at any later point.
		/// </summary>
		private ResourceManager _rm;
		public OnTimeVSNet()
		{
			Trace.WriteLine( string.Format( "Entering constructor for: {0}", this.ToString() ) );
			_rm = Utils.GetResourceManager();
		}

		/// <summary>
		/// Creates the frame on first use, then shows it. Any failed HRESULT is thrown as an
		/// exception to the caller, which is Exec.
		/// </summary>
		private void ShowToolWindow()
		{
			int result = 0;

			if( windowFrame == null )
			{
				result = CreateTool( ref GuidList.guidToolWindowPersistance );
				NativeMethods.ThrowOnFailure( result );
				// A success code from CreateTool is not taken as proof that the frame was
				// assigned, so the field is checked again before it is used.
				if( windowFrame == null )
				{
					throw( new Exception( "Failed to create tool" ) );
				}
			}

			result = windowFrame.Show();
			NativeMethods.ThrowOnFailure( result );
		}

		#region Package method overrides
		protected override void Initialize()
		{
			Trace.WriteLine( string.Format( "Entering Initialize() of: {0}", this.ToString() ) );
			base.Initialize();
		}
		protected override void ResetDefaults( uint flags )
		{
			Trace.WriteLine( string.Format( "Entering ResetDefaults() of: {0}", this.ToString() ) );
		}
		/// <summary>
		/// Only the singleton persistence slot is handled; any other slot gets the failure code
		/// below. Each failing step returns its HRESULT at once, so windowFrame may already be
		/// assigned even when a later property call fails.
		/// </summary>
		protected override int CreateTool( ref System.Guid guidPersistenceSlot )
		{
			Trace.WriteLine( string.Format( "Entering CreateTool() of: {0}", this.ToString() ) );
			// Tool with guidToolWindowPersistance clsid create first time when the package is created normally, we use this to create our singleton tool window
			if( guidPersistenceSlot == GuidList.guidToolWindowPersistance )
			{
				OnTimeVSNetControl toolWindow = new OnTimeVSNetControl();

				// Create a new tool window and set it's Frame.
				// If anything fails in this setup we need to return it as an HRESULT
				int[] pfPosition = new int[1];
				System.Guid rguidLocation = System.Guid.Empty;
				Microsoft.VisualStudio.Shell.Interop.IVsUIShell shell = ( Microsoft.VisualStudio.Shell.Interop.IVsUIShell )GetService( typeof( Microsoft.VisualStudio.Shell.Interop.SVsUIShell ) );
				int hr = shell.CreateToolWindow( ( uint )__VSCREATETOOLWIN.CTW_fForceCreate,
					0, toolWindow, ref rguidLocation,
					ref guidPersistenceSlot, ref rguidLocation,
					null, "OnTime VS.Net", pfPosition, out windowFrame );

				if( NativeMethods.Failed( hr ) )
				{
					return hr;
				}

				// The control receives its frame only after CreateToolWindow has succeeded.
				toolWindow.Frame = windowFrame;

				// The icon comes from bitmap resource 300, and index 0 picks the first image in
				// it.
				hr = windowFrame.SetProperty( ( int )__VSFPROPID.VSFPROPID_BitmapResource, bitmapResourceID );
				if( NativeMethods.Failed( hr ) )
				{
					return hr;
				}

				hr = windowFrame.SetProperty( ( int )__VSFPROPID.VSFPROPID_BitmapIndex, 0 );
				if( NativeMethods.Failed( hr ) )
				{
					return hr;
				}
			}
			else
			{
				return unchecked( ( int )0x80040100 );
			}

			return NativeMethods.S_OK;
		}
	
		protected override void Dispose( bool disposing )
		{
			Trace.WriteLine( string.Format( "Entering Dispose() of: {0}", this.ToString() ) );
			// The frame reference is only dropped when disposing is true; nothing here closes the
			// window itself.
			if( disposing )
			{
				if( windowFrame !=  null )
				{
					windowFrame = null;
				}
			}
			base.Dispose( disposing );
		}

		protected override object GetAutomationObject( string propName )
		{
			Trace.WriteLine( string.Format( "Entering GetAutomationObject() of: {0}", this.ToString() ) );
			throw new NotImplementedException();
		}
 
		protected override VSPROPSHEETPAGE GetPropertyPage( ref System.Guid guidPage )
		{
			Trace.WriteLine( string.Format( "Entering GetPropertyPage() of: {0}", this.ToString() ) );
			throw new NotImplementedException();
		}
 
		protected override bool QueryClose()
		{
			Trace.WriteLine( string.Format( "Entering QueryClose() of: {0}", this.ToString() ) );
			return true;
		}

		/// <summary>
		/// Only the first entry of prgCmds is examined. A null array throws before anything is
		/// written.
		/// </summary>
		protected override int QueryStatus( ref Guid guidCmdGroup, uint cmds, OLECMD[] prgCmds, System.IntPtr pCmdText )
		{
			Trace.WriteLine( string.Format( "Entering QueryStatus() of: {0}", this.ToString() ) );
			if( prgCmds == null )
			{
				throw new ArgumentNullException( "QueryStatus" );
			}

			OLECMDF cmdf = 0;
			int result = NativeMethods.S_OK;

			if( guidCmdGroup == GuidList.guidOnTimeVSNetCmdSet )
			{
				switch ( prgCmds[0].cmdID )
				{
					case PkgCmdIDList.cmdidOnTimeVSNet:
						cmdf = OLECMDF.OLECMDF_SUPPORTED | OLECMDF.OLECMDF_ENABLED;
						break;
					default:
					{
						result = ( int )Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
						break;
					}
				}
			}
			else
			{
				result = unchecked( ( int )OleConst.OLECMDERR_E_UNKNOWNGROUP );
			}

			// cmdf is still 0 for an unknown command or group, and it is written back in that case
			// too.
			prgCmds[0].cmdf = (uint)cmdf;
			return result;
		}

		/// <summary>
		/// The only handled command shows the tool window; any exception from ShowToolWindow passes
		/// up to the caller.
		/// </summary>
		protected override int Exec( ref Guid guidCmdGroup, uint cmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut )
		{
			Trace.WriteLine( string.Format( "Entering Exec() of: {0}", this.ToString() ) );

			int result = NativeMethods.S_OK;
			if( guidCmdGroup == GuidList.guidOnTimeVSNetCmdSet )
			{
				switch( cmdID )
				{
					case PkgCmdIDList.cmdidOnTimeVSNet:
						ShowToolWindow();
						break;
					default:
					{
						result = ( int )Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
						break;
					}
				}
			}
			else
			{
				result = unchecked( ( int )OleConst.OLECMDERR_E_UNKNOWNGROUP );
			}

			return result;
		}
		#endregion

		#region IVsInstalledProduct Members

		/// <summary>
		/// The returned values are fixed resource IDs, not computed.
		/// </summary>
		public int IdBmpSplash(out uint pIdBmp)
		{
			// Returns a resource ID.
			pIdBmp = 500;
			return NativeMethods.S_OK;
		}

		public int ProductDetails(out string pbstrProductDetails)
		{
			pbstrProductDetails = _rm.GetString( "package_ProductDetails" );
			return NativeMethods.S_OK;
		}

		public int IdIcoLogoForAboutbox(out uint pIdIco) 
		{
			pIdIco = 400;
			return NativeMethods.S_OK;
		}

		public int ProductID(out string pbstrPID) 
		{
			string[] myAssemblyInfoStrings = Assembly.GetExecutingAssembly().FullName.Split( ',' );
			pbstrPID = myAssemblyInfoStrings[1].Substring( myAssemblyInfoStrings[1].IndexOf( '=' ) + 1 );
			return NativeMethods.S_OK;
		}

		public int OfficialName(out string pbstrName) 
		{
			pbstrName = _rm.GetString( "package_ProductName" );
			return NativeMethods.S_OK;
		}

		#endregion
	}
}
