// Stand-in for the VSIP helper library's registration attributes. Visual Studio's registration
// tool reads them; it is not rebuilt, and nothing here does.
using System;

namespace Microsoft.VisualStudio.VSIP.Helper
{
	public sealed class DefaultRegistryRootAttribute : Attribute
	{
		public DefaultRegistryRootAttribute( string root ) { }
	}

	public sealed class ProvideMenuResourceAttribute : Attribute
	{
		public ProvideMenuResourceAttribute( int resourceID, int version ) { }
	}

	public sealed class ProvideToolWindowAttribute : Attribute
	{
		public ProvideToolWindowAttribute( string name, Type toolType ) { }
	}

	public sealed class InstalledProductRegistrationAttribute : Attribute
	{
		public bool UseInterface { get; set; }
	}

	public sealed class RegisterLoadKeyAttribute : Attribute
	{
		public RegisterLoadKeyAttribute( string edition, string version, string product, string company, int resourceID ) { }
	}
}
