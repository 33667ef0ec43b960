using Xunit;

/// <summary>
/// The engine stand-in is one world per process, so tests that drive it run one at a time.
/// </summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}
