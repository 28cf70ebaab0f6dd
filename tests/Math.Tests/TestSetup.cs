using Assets.CyneTec.Unity3D.LocalStorage;
using Assets.CyneTec.Unity3D.NGUI.Application;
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

    /// <summary>The framework's NGUI application on its own base options, for scenes without the game.</summary>
    public class TestApp : ApplicationBase
    {
        protected override void Awake()
        {
            Current = this;
            Options = new OptionsProviderBase();
            base.Awake();
        }
    }
}
