// Stand-in for the NX host API: namespaces the project imports without using a type from them.
namespace NXOpen.DraftingOptions
{
    internal static class StandInNamespace
    {
    }
}

namespace NXOpen.TileUsages
{
    internal static class StandInNamespace
    {
    }
}

namespace NXOpen.Graphics
{
    internal static class StandInNamespace
    {
    }
}

namespace NXOpenUI
{
    internal static class StandInNamespace
    {
    }
}
