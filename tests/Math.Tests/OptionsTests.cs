using Assets.CyneTec.Unity3D.LocalStorage;
using UnityEngine;
using Xunit;

namespace Math.Tests
{
    public class OptionsTests : EngineTest
    {
        private enum Range { From1To5, From1To10 }

        // Reads and writes its keys the way the game's OptionsProvider does.
        private class GameOptions : OptionsProviderBase
        {
            public Range Range
            {
                get { return (Range) GetValueOrDefault("Range", Range.From1To5); }
                set { Save("Range", (int) value); }
            }

            public string Progress
            {
                get { return (string) GetValueOrDefault("Progress", null); }
                set { Save("Progress", value); }
            }
        }

        public OptionsTests()
        {
            PlayerPrefs.DeleteAll();
        }

        [Fact]
        public void GameKeysGiveTheDefaultUntilSavedThenTheSavedValue()
        {
            var options = new GameOptions();
            Assert.Equal(Range.From1To5, options.Range);
            Assert.Null(options.Progress);

            options.Range = Range.From1To10;
            options.Progress = "3;1;";

            var again = new GameOptions();
            Assert.Equal(Range.From1To10, again.Range);
            Assert.Equal("3;1;", again.Progress);
        }

        [Fact]
        public void FrameworkFlagsStartAtTheirDefaultsAndKeepWhatIsSet()
        {
            var options = new OptionsProviderBase();
            Assert.Equal(0, options.LaunchCount);
            Assert.False(options.MbRateWasShowed);
            Assert.True(options.NeedToShowFullVersionModularioPromo);
            Assert.True(options.IsShowNotificationLater("notification_7"));
            Assert.False(options.IsPromoShown("zoo"));

            options.LaunchCount++;
            options.LaunchCount++;
            options.ModularioPromoShowsCount++;
            options.MbRateWasShowed = true;
            options.IsActivated = true;
            options.ShowNotificationLater("notification_7", false);
            options.MarkPromoAsShown("zoo");

            var again = new OptionsProviderBase();
            Assert.Equal(2, again.LaunchCount);
            Assert.Equal(1, again.ModularioPromoShowsCount);
            Assert.True(again.MbRateWasShowed);
            Assert.True(again.IsActivated);
            Assert.False(again.IsShowNotificationLater("notification_7"));
            Assert.True(again.IsShowNotificationLater("notification_8"));
            Assert.True(again.IsPromoShown("zoo"));
        }
    }
}
