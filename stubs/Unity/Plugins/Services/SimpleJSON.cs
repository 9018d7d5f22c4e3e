// Stand-in for the SimpleJSON plugin: the game only names its namespace (Settings has a using).
namespace SimpleJSON
{
    internal static class NamespaceMarker
    {
    }
}
