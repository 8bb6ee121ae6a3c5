// Stand-in for Visual Studio, not the real host: it loads the package and runs its command.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Telrino.OnTimeVSNet;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace DevEnv
{
	/// <summary>
	/// The site, the UI shell or a window frame: answers by name what the package calls, else E_NOTIMPL.
	/// </summary>
	public class Host : RealProxy
	{
		private Form form;

		/// <summary>
		/// A frame's properties, by id.
		/// </summary>
		public Hashtable Properties = new Hashtable();

		public Host( Type type, Form form ) : base( type )
		{
			this.form = form;
		}

		public static IServiceProvider Site()
		{
			return ( IServiceProvider )new Host( typeof( IServiceProvider ), null ).GetTransparentProxy();
		}

		public override IMessage Invoke( IMessage msg )
		{
			IMethodCallMessage call = ( IMethodCallMessage )msg;
			object[] args = call.Args;
			int result = 0;
			switch( call.MethodName )
			{
				case "QueryService":
					// Only the UI shell is served, as IUnknown.
					args[2] = IntPtr.Zero;
					if( ( Guid )args[0] == typeof( SVsUIShell ).GUID )
					{
						args[2] = Marshal.GetIUnknownForObject( new Host( typeof( IVsUIShell ), null ).GetTransparentProxy() );
					}
					else
					{
						result = unchecked( ( int )0x80004002 );
					}
					break;
				case "CreateToolWindow":
					// The tool goes into a form titled with the caption.
					Control tool = ( Control )args[2];
					tool.Dock = DockStyle.Fill;
					Form window = new Form();
					window.Text = ( string )args[7];
					window.Controls.Add( tool );
					args[9] = new Host( typeof( IVsWindowFrame ), window ).GetTransparentProxy();
					break;
				case "Show":
					form.Show();
					break;
				case "SetProperty":
					Properties[args[0]] = args[1];
					break;
				default:
					result = unchecked( ( int )0x80004001 );
					break;
			}
			return new ReturnMessage( result, args, args.Length, call.LogicalCallContext, call );
		}

		/// <summary>
		/// Loads the package, runs its command where enabled and, once the window is closed, closes it.
		/// </summary>
		[STAThread]
		static void Main()
		{
			OnTimeVSNet package = new OnTimeVSNet();
			IVsPackage vsPackage = package;
			IOleCommandTarget target = package;
			IVsInstalledProduct product = package;
			vsPackage.SetSite( Site() );

			string name, id, details;
			product.OfficialName( out name );
			product.ProductID( out id );
			product.ProductDetails( out details );
			Console.WriteLine( "{0} {1}\n{2}", name, id, details );

			Guid group = GuidList.guidOnTimeVSNetCmdSet;
			OLECMD[] cmds = { new OLECMD { cmdID = PkgCmdIDList.cmdidOnTimeVSNet } };
			target.QueryStatus( ref group, 1, cmds, IntPtr.Zero );
			if( ( cmds[0].cmdf & ( uint )OLECMDF.OLECMDF_ENABLED ) != 0 )
			{
				target.Exec( ref group, PkgCmdIDList.cmdidOnTimeVSNet, 0, IntPtr.Zero, IntPtr.Zero );
				Application.Run( Application.OpenForms[0] );
			}

			int canClose;
			vsPackage.QueryClose( out canClose );
			if( canClose != 0 )
			{
				vsPackage.Close();
			}
		}
	}
}
