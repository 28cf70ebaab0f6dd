/*
 * Checks that GraphicCoefficient reads a scale of 1.25 from the rules under the test's Resources
 * folder, and falls back to 1 with an "Insert correct path" log for paths it cannot read.
 */
using System;
using System.IO;
using Assets.CyneTec.Unity3D.ResourcesHelpers;
using UnityEngine.Hosting;
using Xunit;

namespace Math.Tests
{
    public class GraphicCoefficientTests : EngineTest
    {
        public GraphicCoefficientTests()
        {
            // Makes the test output's Resources folder the place the rules are looked up.
            EngineHost.ResourceFolders.Add(Path.Combine(AppContext.BaseDirectory, "Resources"));
        }

        [Fact]
        public void ReadsScaleFromTheRulesUnderResources()
        {
            Assert.Equal(1.25f, GraphicCoefficient.GetCoefficient());
        }

        [Fact]
        public void NeutralScaleWhenRulesCannotBeReached()
        {
            Assert.Equal(1f, GraphicCoefficient.GetCoefficient("./Assets/Resources/Other/ScalingRules.json"));
            Assert.Equal(1f, GraphicCoefficient.GetCoefficient("./Assets/ScalingRules.json"));
            Assert.Contains(EngineHost.Log, l => l.Contains("Insert correct path"));
        }
    }
}
