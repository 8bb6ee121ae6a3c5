/*
 * Runs the package the way the host does. The constructor gives it a site from Host.Site(), and
 * the stub's SetSite stores that site and calls Initialize before any test body runs. Each test
 * then goes through the explicit IOleCommandTarget, IVsPackage and IVsInstalledProduct members.
 * xUnit builds a new PackageTests for every test, so each test gets a fresh package and site.
 * Application.OpenForms is shared by the whole process, so window counts are taken relative to a
 * count read at the start of the test.
 */
using System;
using System.Runtime.Remoting;
using System.Windows.Forms;
using DevEnv;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Telrino.OnTimeVSNet;
using Xunit;

namespace Telrino.OnTimeVSNet.Tests
{
	/// <summary>
	/// The package's jobs, called as the host calls them.
	/// </summary>
	public class PackageTests
	{
		/// <summary>
		/// The hex literals are uint values above int.MaxValue, so a constant int needs unchecked
		/// to keep their bit pattern.
		/// </summary>
		private const int UnknownGroup = unchecked( ( int )0x80040104 );
		private const int NotSupported = unchecked( ( int )0x80040100 );
		private Guid group = GuidList.guidOnTimeVSNetCmdSet;
		/// <summary>
		/// A new random GUID, so it never equals the command set group and always exercises the
		/// wrong-group path.
		/// </summary>
		private Guid other = Guid.NewGuid();
		private OnTimeVSNet package = new OnTimeVSNet();

		public PackageTests()
		{
			Assert.Equal( 0, ( ( IVsPackage )package ).SetSite( Host.Site() ) );
		}

		/// <summary>
		/// Zero options and null in/out pointers, which is all the OnTime command needs.
		/// </summary>
		private int Exec( ref Guid cmdGroup, uint cmdID )
		{
			return ( ( IOleCommandTarget )package ).Exec( ref cmdGroup, cmdID, 0, IntPtr.Zero, IntPtr.Zero );
		}

		[Fact]
		public void QueryStatusEnablesOnlyTheOnTimeCommand()
		{
			IOleCommandTarget target = package;
			OLECMD[] cmds = { new OLECMD { cmdID = PkgCmdIDList.cmdidOnTimeVSNet } };
			Assert.Equal( 0, target.QueryStatus( ref group, 1, cmds, IntPtr.Zero ) );
			Assert.Equal( ( uint )( OLECMDF.OLECMDF_SUPPORTED | OLECMDF.OLECMDF_ENABLED ), cmds[0].cmdf );

			// The same element is reused while cmdf still holds SUPPORTED|ENABLED from the call
			// above. The next assert therefore proves the package clears cmdf for an id it does
			// not handle, rather than leaving it untouched.
			cmds[0].cmdID = 0x102;
			Assert.Equal( NotSupported, target.QueryStatus( ref group, 1, cmds, IntPtr.Zero ) );
			Assert.Equal( 0u, cmds[0].cmdf );

			cmds[0].cmdID = PkgCmdIDList.cmdidOnTimeVSNet;
			// A known id under an unknown group is still rejected, and cmdf is cleared again.
			Assert.Equal( UnknownGroup, target.QueryStatus( ref other, 1, cmds, IntPtr.Zero ) );
			Assert.Equal( 0u, cmds[0].cmdf );
			// A null array must throw, not come back as an HRESULT.
			Assert.Throws<ArgumentNullException>( () => target.QueryStatus( ref group, 1, null, IntPtr.Zero ) );
		}

		[Fact]
		public void ExecShowsOneToolWindow()
		{
			int forms = Application.OpenForms.Count;
			Assert.Equal( 0, Exec( ref group, PkgCmdIDList.cmdidOnTimeVSNet ) );
			// A second Exec must reuse the window, so after two calls only one form has been added
			// (forms + 1).
			Assert.Equal( 0, Exec( ref group, PkgCmdIDList.cmdidOnTimeVSNet ) );
			Assert.Equal( forms + 1, Application.OpenForms.Count );

			// Assumes the new form is appended at the end of OpenForms, at index forms.
			Form window = Application.OpenForms[forms];
			Assert.Equal( "OnTime VS.Net", window.Text );
			OnTimeVSNetControl control = Assert.IsType<OnTimeVSNetControl>( window.Controls[0] );
			// control.Frame is a transparent proxy whose real proxy is the test Host, which
			// records the properties the package sets on the frame.
			Host frame = ( Host )RemotingServices.GetRealProxy( control.Frame );
			Assert.Equal( 300, frame.Properties[( int )__VSFPROPID.VSFPROPID_BitmapResource] );
			Assert.Equal( 0, frame.Properties[( int )__VSFPROPID.VSFPROPID_BitmapIndex] );

			Assert.Equal( NotSupported, Exec( ref group, 0x102 ) );
			Assert.Equal( UnknownGroup, Exec( ref other, PkgCmdIDList.cmdidOnTimeVSNet ) );
		}

		[Fact]
		public void CreateToolServesOnlyTheToolWindowSlot()
		{
			IVsPackage vsPackage = package;
			// The tool window's persistence slot is the GUID of the control type; any other slot
			// gives NotSupported.
			Guid slot = typeof( OnTimeVSNetControl ).GUID;
			Assert.Equal( 0, vsPackage.CreateTool( ref slot ) );
			Assert.Equal( NotSupported, vsPackage.CreateTool( ref other ) );
		}

		[Fact]
		public void AboutBoxReadsTheResources()
		{
			// The About box data comes through IVsInstalledProduct, which the package also
			// implements.
			IVsInstalledProduct product = package;
			string name, details, id;
			uint splash, logo;
			product.OfficialName( out name );
			product.ProductDetails( out details );
			product.ProductID( out id );
			product.IdBmpSplash( out splash );
			product.IdIcoLogoForAboutbox( out logo );
			Assert.Equal( "OnTime 2005 for VS.NET", name );
			Assert.Equal( "Adds the OnTime VS.Net tool window to Visual Studio.", details );
			// The product id is the assembly version string, so this assert keeps passing when the
			// version changes.
			Assert.Equal( typeof( OnTimeVSNet ).Assembly.GetName().Version.ToString(), id );
			Assert.Equal( 500u, splash );
			Assert.Equal( 400u, logo );
		}

		[Fact]
		public void CloseIsNeverVetoedAndDropsTheFrame()
		{
			IVsPackage vsPackage = package;
			int forms = Application.OpenForms.Count;
			Exec( ref group, PkgCmdIDList.cmdidOnTimeVSNet );
			int canClose;
			Assert.Equal( 0, vsPackage.QueryClose( out canClose ) );
			Assert.Equal( 1, canClose );
			// The stub's Close calls Dispose(true), which must drop the frame kept from the Exec
			// above.
			Assert.Equal( 0, vsPackage.Close() );

			// With the old frame dropped, Exec builds a second window instead of reusing the
			// first, so the count reaches forms + 2.
			Exec( ref group, PkgCmdIDList.cmdidOnTimeVSNet );
			Assert.Equal( forms + 2, Application.OpenForms.Count );
			object automation;
			// The stub passes the NotImplementedException straight through rather than turning it
			// into an HRESULT.
			Assert.Throws<NotImplementedException>( () => vsPackage.GetAutomationObject( "", out automation ) );
		}
	}
}
