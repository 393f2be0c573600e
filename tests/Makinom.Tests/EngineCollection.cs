using Xunit;

namespace Makinom.Tests
{
	// The engine stand-in and the runtime keep static state: tests that use them run one at a time.
	[CollectionDefinition("Engine", DisableParallelization = true)]
	public class EngineCollection
	{
	}
}
