using Assets.CyneTec.Unity3D.LocalStorage;
using UnityEngine;
using Xunit;

namespace Math.Tests
{
    public class OptionsTests : EngineTest
    {
        public OptionsTests()
        {
            PlayerPrefs.DeleteAll();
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
