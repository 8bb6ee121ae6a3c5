using System;

namespace Telrino.OnTimeVSNet
{
    class GuidList
    {
        /// <summary>
        /// Command group of the OnTime VS.Net command.
        /// </summary>
        public static readonly Guid guidOnTimeVSNetCmdSet = new Guid( "5E0E6C0B-8E43-4F0B-9B55-2C7E3A41D6A9" );

        /// <summary>
        /// The tool window's persistence slot: the GUID of its type.
        /// </summary>
        public static Guid guidToolWindowPersistance = typeof( OnTimeVSNetControl ).GUID;
    };
}
