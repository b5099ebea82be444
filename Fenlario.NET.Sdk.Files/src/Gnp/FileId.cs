/*
 * Block selectors in bits 6-7: FirstBlock is 0, NextBlock is 64.
 */
namespace Fenlario.NET.Sdk.Files.Gnp
{
    internal class FileId
    {
        public const byte FirstBlock = 0 << 6;

        public const byte NextBlock = 1 << 6;

    }
}
