/*
 * Named message codes (Msg) and device-information subcommand codes (DevInfSub).
 */
namespace Fenlario.NET.Sdk.Files
{
    public enum GnpCodes
    {
        MsgGetInfo = 0x01,
        /// <summary>
        /// Shares 3 with MsgAcousticFeedback, so converting 3 to a name may give either.
        /// </summary>
        MsgRestartToDfu = 0x03,
        MsgAcousticFeedback = 0x3,
        MsgGetState = 0x4,
        DevInfSubName = 0x08,
        DevInfSubHwId = 0x09,
        DevInfSubSwRev = 0x0A,
        DevInfSubBtlRev = 0x13,
        DevInfSubBleDevMac = 0x15,
        DevInfSubFlashStorage = 0x1E,
        DevInfSubBtBredrMac = 0x2E
    }
}
