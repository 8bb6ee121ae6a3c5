using System.Resources;

namespace Telrino.Common.Utilities
{
	public class Utils
	{
		/// <summary>
		/// The package's string resources (Resources.restext).
		/// </summary>
		public static ResourceManager GetResourceManager()
		{
			return new ResourceManager( "Telrino.OnTimeVSNet.Resources", typeof( Utils ).Assembly );
		}
	}
}
