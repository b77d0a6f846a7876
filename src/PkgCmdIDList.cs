/*
 * Holds the numeric identifier of the package's command.
 */
namespace TFSQueryExplorer
{
    static class PkgCmdIDList
    {
        public const uint cmdidTFSQueryExplorer = 0x101;
    };
}
