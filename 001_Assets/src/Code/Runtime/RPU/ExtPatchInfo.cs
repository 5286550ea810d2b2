/*
 * Delegate that outputs a version, size and version directory for a key path, and returns a bool.
 */
namespace RPU
{
    public delegate bool ExtPatchInfo( string keyPath, out float version, out int size, out string versionDir );
}
