using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;

namespace Telrino.OnTimeVSNet
{
	/// <summary>
	/// The OnTime VS.Net tool window. The host restores it under the GUID of this type.
	/// </summary>
	[Guid( "9A3F2E61-4C7D-4B8E-A1D5-6F0C83B27E14" )]
	public class OnTimeVSNetControl : UserControl
	{
		/// <summary>
		/// The frame the host shows this window in; the package sets it.
		/// </summary>
		public IVsWindowFrame Frame { get; set; }
	}
}
