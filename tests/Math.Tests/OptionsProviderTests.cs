/*
 * Checks the reward data that OptionsProvider keeps: progress strings for a reward are appended
 * rather than replaced, the first reward reads as completed only once a fourth entry is added, the
 * current-activity list grows from {0, -1} to {2, 5, -1}, and ClearRewardsData resets it all.
 */
using System.Collections.Generic;
using math.Scripts.Pages.Settings;
using UnityEngine;
using Xunit;

namespace Math.Tests
{
    public class OptionsProviderTests : EngineTest
    {
        private readonly OptionsProvider _options;

        public OptionsProviderTests()
        {
            // Preferences are cleared and a new provider is set as the app's options, so that the
            // static GetCurrentRewardActivity reads the same empty state.
            PlayerPrefs.DeleteAll();
            _options = math.Scripts.Application.AppOptions = new OptionsProvider();
        }

        [Fact]
        public void RewardProgressAppendsCompletesAndClears()
        {
            Assert.Null(_options.GetRewardProgres(1));
            _options.SetRewardProgres(1, "3;");
            _options.SetRewardProgres(1, "1;2;");
            Assert.False(_options.GetCompletedList()[0]);
            _options.SetRewardProgres(1, "4;");
            Assert.Equal("3;1;2;4;", _options.GetRewardProgres(1));
            Assert.Equal(new[] { true, false }, _options.GetCompletedList()[..2]);

            Assert.Equal(new List<int> { 0, -1 }, OptionsProvider.GetCurrentRewardActivity());
            _options.SetCurrentRewardActivity(2, true);
            _options.SetCurrentRewardActivity(5, false);
            Assert.Equal(new List<int> { 2, 5, -1 }, OptionsProvider.GetCurrentRewardActivity());

            _options.ClearRewardsData();
            // After clearing, reward 8 reads "6;" and the activity list is back to just -1.
            Assert.Equal("6;", _options.GetRewardProgres(8));
            Assert.Equal(new List<int> { -1 }, OptionsProvider.GetCurrentRewardActivity());
        }
    }
}
