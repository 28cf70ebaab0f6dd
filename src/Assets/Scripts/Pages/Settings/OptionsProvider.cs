/*
 * Typed accessors over OptionsProviderBase's key-value storage. Each option has a key name and a
 * default that GetValueOrDefault returns when nothing is stored. Enum setters save the underlying
 * int, and getters cast the stored object back. Reward progress is a string per reward, keyed
 * "Reward" plus the index, that is appended to or overwritten. The current reward activity is a
 * semicolon-separated list of ints kept in CurrentRewardIndex and read and written through
 * Application.AppOptions.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.LocalStorage;
using UnityEngine;

namespace Assets.Scripts.Pages.Settings
{
    public class OptionsProvider : OptionsProviderBase
    {
        private const string CountingRangeName = "CountingRange";
        private const EnumCountingRange CountingRangeDefault = EnumCountingRange.From1To5;

        private const string CompareRangeName = "CompareRange";
        private const EnumCompareRange CompareRangeDefault = EnumCompareRange.From1To20;

        private const string CountBalloonsName = "CountBalloons";
        private const EnumCountBalloons CountBalloonsDefault = EnumCountBalloons.Balloons2;

        private const string AdditionRangeName = "AdditionRange";
        private const EnumAdditionRange AdditionRangeDefault = EnumAdditionRange.From0To10;

        private const string SubtractionRangeName = "SubtractionRange";
        private const EnumSubtractionRange SubtractionRangeDefault = EnumSubtractionRange.From0To10;

        private const string AdvancedExerciseRangeName = "AdvancedExerciseRange";
        private const EnumAdvancedExerciseRange AdvancedExerciseRangeDefault = EnumAdvancedExerciseRange.From0To10;

        private const string LanguageName = "NumbersLanguage";
        /// <summary>
        /// Unlike the other defaults, this one is a public readonly instance field rather than a
        /// private constant.
        /// </summary>
        public readonly string LanguageDefault = "DefaultValue";

        private const string FindMatchSizeName = "FindMatchSize";
        private const EnumFindMatchSize FindMatchSizeDefault = EnumFindMatchSize.Size3X2;

        private const string CurrentRewardIndexName = "CurrentRewardIndex";

        public string NumbersLanguage
        {
            get
            {
                return (string)GetValueOrDefault(LanguageName, LanguageDefault);
            }
            set
            {
                Save(LanguageName, value);
            }
        }

        public EnumCountingRange CountningRange
        {
            get
            {
                // The default passed here is an enum value, while the setter saves an int; the
                // getter casts whichever object comes back.
                return (EnumCountingRange)GetValueOrDefault(CountingRangeName, CountingRangeDefault);
            }
            set
            {
                Save(CountingRangeName, (int)value);
            }
        }


        public EnumAdditionRange AdditionRange 
        {
            get
            {
                return (EnumAdditionRange)GetValueOrDefault(AdditionRangeName, AdditionRangeDefault);
            }
            set
            {
                Save(AdditionRangeName, (int)value);
            }
        }


        public EnumSubtractionRange SubtractionRange 
        {
            get
            {
                return (EnumSubtractionRange)GetValueOrDefault(SubtractionRangeName, SubtractionRangeDefault);
            }
            set
            {
                Save(SubtractionRangeName, (int)value);
            }
        }

        public EnumAdvancedExerciseRange AdvancedExerciseRange 
        {
            get
            {
                return (EnumAdvancedExerciseRange)GetValueOrDefault(AdvancedExerciseRangeName, AdvancedExerciseRangeDefault);
            }
            set
            {
                Save(AdvancedExerciseRangeName, (int)value);
            }
        }

        public EnumFindMatchSize FindMatchSize
        {
            get
            {
                return (EnumFindMatchSize)GetValueOrDefault(FindMatchSizeName, FindMatchSizeDefault);
            }
            set
            {
                Save(FindMatchSizeName, (int)value);
            }
        }

        public EnumCompareRange CompareRange
        {
            get
            {
                return (EnumCompareRange)GetValueOrDefault(CompareRangeName, CompareRangeDefault);
            }
            set
            {
                Save(CompareRangeName, (int)value);
            }
        }

        public EnumCountBalloons CountBalloons
        {
            get
            {
                return (EnumCountBalloons)GetValueOrDefault(CountBalloonsName, CountBalloonsDefault);
            }
            set
            {
                Save(CountBalloonsName, (int)value);
            }
        }

        public string CurrentRewardIndex
        {
            get
            {
                // With nothing stored, this returns "0;", which GetCurrentRewardActivity parses as
                // [0, -1].
                return (string)GetValueOrDefault(CurrentRewardIndexName, "0;");
            }
            set
            {
                Save(CurrentRewardIndexName, value);
            }
        }

        /// <summary>
        /// Progress is appended unless rewrite is set or nothing is stored yet. For example, stored
        /// "6;" plus value "2;" saves "6;2;", while rewrite saves "2;".
        /// </summary>
        public void SetRewardProgres(int index,string value, bool rewrite = false)
        {
            var rewardString = GetRewardProgresName(index);
            var currentValue = GetRewardProgres(index);
            if (currentValue != null && !rewrite)
            {
                currentValue += value;
            }
            else currentValue = value;
            Save(rewardString, currentValue);
        }

        public string GetRewardProgres(int index)
        {
            var rewardString = GetRewardProgresName(index);
            // Returns null when the reward has no stored progress, which SetRewardProgres treats
            // as a reason to store the value as-is.
            return (string)GetValueOrDefault(rewardString, null);
        }

        public static List<int> GetCurrentRewardActivity()
        {
            int value;
            var activityString = Application.AppOptions.CurrentRewardIndex;
            // The list is split on ';' and each piece parsed, with failures becoming -1. "3;5;"
            // gives [3, 5, -1] because of the empty trailing piece, and an empty string gives
            // [-1].
            return activityString.Split(new [] { ';' }).Select(s => int.TryParse(s, out value) ? value : -1).ToList();
        }

        /// <summary>
        /// With isIndex the list is replaced by a single entry; otherwise the value is appended.
        /// For example, "3;" with value 5 becomes "3;5;".
        /// </summary>
        public void SetCurrentRewardActivity(int value, bool isIndex)
        {
            if (isIndex)
            {
                Application.AppOptions.CurrentRewardIndex = value + ";";
            }
            else
            {
                Application.AppOptions.CurrentRewardIndex += value + ";";
            }
        }

        public void ClearRewardsData()
        {
            // change 8 if number of rewards will be more
            for (var i = 1; i <= 8; i++)
            {
                SetRewardProgres(i, "6;", true);
            }
            // Clearing to an empty string makes GetCurrentRewardActivity return [-1].
            Application.AppOptions.CurrentRewardIndex = string.Empty;
        }

        private string GetRewardProgresName(int index)
        {
            // Index 3 gives the key "Reward3".
            return string.Format("Reward{0}", index);
        }
    }
}
