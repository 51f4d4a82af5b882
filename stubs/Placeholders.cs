// Stand-in for the namespaces that MainPlugin.cs imports and calls nothing from (the game's,
// and MonoMod's MonoMod.Cil): one empty type each, named after a real type of theirs.
namespace RoR2
{
    public class BasicPickupDropTable
    {
    }
}

namespace RoR2.Projectile
{
    public class ProjectileController
    {
    }
}

namespace RoR2.CharacterAI
{
    public class BaseAI
    {
    }
}

namespace HG
{
    public static class ArrayUtils
    {
    }
}

namespace RoR2.Mecanim
{
    public class RandomIntStateBehaviour
    {
    }
}

namespace RoR2.Items
{
    public class BaseItemBodyBehavior
    {
    }
}

namespace RoR2.Navigation
{
    public class NodeGraph
    {
    }
}

namespace EntityStates.Missions.Arena.NullWard
{
    public class NullWardBaseState
    {
    }
}

namespace RoR2.Achievements
{
    public class BaseAchievement
    {
    }
}

namespace MonoMod.Cil
{
    public class ILContext
    {
    }
}
