using UnityEngine.Hosting;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Math.Tests
{
    /// <summary>Starts every test on an empty engine.</summary>
    public abstract class EngineTest
    {
        protected EngineTest()
        {
            EngineHost.Reset();
        }
    }
}
