/*
 * Subcommand bytes for file command 0x03; Write, Read and Delete each serve two commands.
 */
namespace Fenlario.NET.Sdk.Files.Gnp
{
    internal static class FileSubcommand
    {
        public const byte Write = 0x00;
        public const byte Read = 0x01;
        public const byte GetDir = 0x03;
        public const byte Delete = 0x04;
    }
}
