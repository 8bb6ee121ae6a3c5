/*
 * Holds the command ID that QueryStatus and Exec compare against.
 */
namespace Telrino.OnTimeVSNet
{
    class PkgCmdIDList
    {
        public const uint cmdidOnTimeVSNet = 0x101;
    };
}
