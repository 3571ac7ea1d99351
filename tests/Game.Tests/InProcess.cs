using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests that run the game's classes inside the test process share the stand-in's one scene and
    /// the game's statics, so they run one at a time.
    /// </summary>
    [CollectionDefinition("InProcess", DisableParallelization = true)]
    public class InProcessCollection { }
}
