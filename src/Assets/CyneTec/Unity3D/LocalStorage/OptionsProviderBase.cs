using System;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.LocalStorage
{
    /// <summary>
    /// Options kept in PlayerPrefs: the framework's own flags and counters, plus typed access for
    /// the game's subclass. Ints (and enums, saved as int) and strings each have their own store.
    /// </summary>
    public class OptionsProviderBase
    {
        private const string LaunchCountName = "LaunchCount";
        private const string MbRateWasShowedName = "MbRateWasShowed";
        private const string IsActivatedName = "IsActivated";
        private const string ModularioPromoName = "NeedToShowFullVersionModularioPromo";
        private const string ModularioPromoShowsCountName = "ModularioPromoShowsCount";
        private const string PromoPrefix = "promo_";

        public int LaunchCount
        {
            get { return (int) GetValueOrDefault(LaunchCountName, 0); }
            set { Save(LaunchCountName, value); }
        }

        public bool MbRateWasShowed
        {
            get { return GetBool(MbRateWasShowedName, false); }
            set { Save(MbRateWasShowedName, value ? 1 : 0); }
        }

        public bool IsActivated
        {
            get { return GetBool(IsActivatedName, false); }
            set { Save(IsActivatedName, value ? 1 : 0); }
        }

        /// <summary>
        /// True until something stores otherwise; the promo itself is limited by its shows count.
        /// </summary>
        public bool NeedToShowFullVersionModularioPromo
        {
            get { return GetBool(ModularioPromoName, true); }
        }

        public int ModularioPromoShowsCount
        {
            get { return (int) GetValueOrDefault(ModularioPromoShowsCountName, 0); }
            set { Save(ModularioPromoShowsCountName, value); }
        }

        public bool IsPromoShown(string promo)
        {
            return GetBool(PromoPrefix + promo, false);
        }

        public void MarkPromoAsShown(string promo)
        {
            Save(PromoPrefix + promo, 1);
        }

        /// <summary>
        /// A notification not yet answered is still to be shown.
        /// </summary>
        public bool IsShowNotificationLater(string id)
        {
            return GetBool(id, true);
        }

        public void ShowNotificationLater(string id, bool show)
        {
            Save(id, show ? 1 : 0);
        }

        /// <summary>
        /// Returns the default unchanged when the key was never saved. Otherwise the default's type
        /// tells the store: an int or enum default reads a boxed int (which unboxes to an int-based
        /// enum), anything else, null included, reads a string.
        /// </summary>
        protected object GetValueOrDefault(string key, object defaultValue)
        {
            if (!PlayerPrefs.HasKey(key))
                return defaultValue;

            if (defaultValue is int || defaultValue is Enum)
                return PlayerPrefs.GetInt(key);

            return PlayerPrefs.GetString(key);
        }

        protected void Save(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        protected void Save(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        private bool GetBool(string key, bool defaultValue)
        {
            return (int) GetValueOrDefault(key, defaultValue ? 1 : 0) != 0;
        }
    }
}
