// Stand-in for namespaces the game imports but uses nothing from (DemiEditor, Spine, EventLib, ZallaTix,
// Anti-Cheat Toolkit): a namespace in another assembly needs at least one type to exist.
namespace DG.DemiEditor
{
    internal class Placeholder
    {
    }
}

namespace Spine
{
    internal class Placeholder
    {
    }
}

namespace Spine.Unity
{
    internal class Placeholder
    {
    }
}

namespace EventLib
{
    internal class Placeholder
    {
    }
}

namespace ZallaTix
{
    internal class Placeholder
    {
    }
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal class Placeholder
    {
    }
}
