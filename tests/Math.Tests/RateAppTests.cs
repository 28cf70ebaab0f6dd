/*
 * Checks that RateThisAppHelper asks for a rating with four launches recorded, and stops asking
 * once the options mark the rate pop-up as shown.
 */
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
        public void DoesNotAskAgainOnceShown()
        {
            PlayerPrefs.DeleteAll();
            var options = EntryPointBase.Options = new OptionsProviderBase();
            var helper = new RateThisAppHelper();
            options.LaunchCount = 4;
            Assert.True(helper.NeedShowPopUp);

            // Only this flag changes between the two checks, so it alone turns the answer.
            options.MbRateWasShowed = true;
            Assert.False(helper.NeedShowPopUp);
        }
    }
}
