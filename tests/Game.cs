using System.Linq;
using RoR2;
using Xunit;

// The plugin fills the game's catalogs and adds global hooks, as it does once in a game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The plugin loaded once, as the example host loads it, and the survivor it adds.
/// </summary>
internal static class Game
{
    internal static readonly SurvivorDef Survivor = Load();

    private static SurvivorDef Load()
    {
        Program.LoadPlugins(typeof(CalreTix.MainPlugin).Assembly);
        return SurvivorCatalog.allSurvivorDefs.Single();
    }
}
