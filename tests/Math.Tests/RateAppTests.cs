using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.LocalStorage;
using Assets.CyneTec.Unity3D.RateApplication;
using UnityEngine;
using Xunit;

namespace Math.Tests
{
    public class RateAppTests : EngineTest
    {
        [Fact]
        public void AsksToRateFromTheFourthLaunchUntilShown()
        {
            PlayerPrefs.DeleteAll();
            var options = EntryPointBase.Options = new OptionsProviderBase();
            var helper = new RateThisAppHelper();

            for (var launch = 1; launch <= 3; launch++)
            {
                options.LaunchCount++;
                Assert.False(helper.NeedShowPopUp);
            }
            options.LaunchCount++;
            Assert.True(helper.NeedShowPopUp);

            options.MbRateWasShowed = true;
            Assert.False(helper.NeedShowPopUp);
        }
    }
}
