/*
 * Stores the app's user settings and reward progress through the base class's GetValueOrDefault
 * and Save, each under a fixed string key. Enum settings are written as their integer value and
 * cast back to the enum type when read, with a typed default used when nothing is stored. Reward
 * progress lives in one string per slot, keyed "Reward" plus the slot number and built up by
 * appending semicolon-terminated entries. CurrentRewardIndex holds a semicolon-separated list of
 * activity numbers. ClearRewardsData and GetCompletedList both work on slots 1 to 8.
 */
using Assets.CyneTec.Unity3D.LocalStorage;
using System.Collections.Generic;
using System.Linq;

namespace math.Scripts.Pages.Settings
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

        private const string AppLanguageName = "AppLanguage";
        /// <summary>
        /// Public and writable, unlike the other defaults; whatever it holds when AppLanguage is
        /// read is the fallback used while no language is stored.
        /// </summary>
        public string AppLanguageDefault = "DefaultValue";

        private const string NumbersLanguageName = "NumbersLanguage";
        private readonly string NumbersLanguageDefault = "DefaultValue";

        private const string FindMatchSizeName = "FindMatchSize";
        private const EnumFindMatchSize FindMatchSizeDefault = EnumFindMatchSize.Size3X2;

        private const string CurrentRewardIndexName = "CurrentRewardIndex";


        public string AppLanguage
        {
            get
            {
                return (string) GetValueOrDefault(AppLanguageName, AppLanguageDefault);
            }
            set
            {
                Save(AppLanguageName, value);
            }
        }

        public string NumbersLanguage
        {
            get
            {
                return (string) GetValueOrDefault(NumbersLanguageName, NumbersLanguageDefault);
            }
            set
            {
                Save(NumbersLanguageName, value);
            }
        }

        public EnumCountingRange CountningRange
        {
            get
            {
                return (EnumCountingRange) GetValueOrDefault(CountingRangeName, CountingRangeDefault);
            }
            set
            {
                // Saved as the underlying int, like every enum setting here; the getter casts the
                // stored object back to EnumCountingRange.
                Save(CountingRangeName, (int) value);
            }
        }

        public EnumAdditionRange AdditionRange
        {
            get
            {
                return (EnumAdditionRange) GetValueOrDefault(AdditionRangeName, AdditionRangeDefault);
            }
            set
            {
                Save(AdditionRangeName, (int) value);
            }
        }

        public EnumSubtractionRange SubtractionRange
        {
            get
            {
                return (EnumSubtractionRange) GetValueOrDefault(SubtractionRangeName, SubtractionRangeDefault);
            }
            set
            {
                Save(SubtractionRangeName, (int) value);
            }
        }

        public EnumAdvancedExerciseRange AdvancedExerciseRange
        {
            get
            {
                return (EnumAdvancedExerciseRange) GetValueOrDefault(AdvancedExerciseRangeName, AdvancedExerciseRangeDefault);
            }
            set
            {
                Save(AdvancedExerciseRangeName, (int) value);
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
                return (EnumCompareRange) GetValueOrDefault(CompareRangeName, CompareRangeDefault);
            }
            set
            {
                Save(CompareRangeName, (int) value);
            }
        }

        public EnumCountBalloons CountBalloons
        {
            get
            {
                return (EnumCountBalloons) GetValueOrDefault(CountBalloonsName, CountBalloonsDefault);
            }
            set
            {
                Save(CountBalloonsName, (int) value);
            }
        }

        public string CurrentRewardIndex
        {
            get
            {
                // With nothing stored this reads as "0;", which GetCurrentRewardActivity parses to
                // [0, -1].
                return (string)GetValueOrDefault(CurrentRewardIndexName, "0;");
            }
            set
            {
                Save(CurrentRewardIndexName, value);
            }
        }

        /// <summary>
        /// Appends value to the slot's stored string, or replaces it when rewrite is true or the
        /// slot has nothing stored yet. For example, a slot holding "6;" with value "2;" becomes
        /// "6;2;".
        /// </summary>
        public void SetRewardProgres(int index, string value, bool rewrite = false)
        {
            string propName = GetRewardProgresName(index);
            string currentProp = GetRewardProgres(index);
            if (currentProp != null && !rewrite)
            {
                currentProp += value;
            }
            else
            {
                currentProp = value;
            }
            Save(propName, currentProp);
        }

        public string GetRewardProgres(int index)
        {
            string propName = GetRewardProgresName(index);
            // Passes null as the default, so a slot that was never saved reads as null, the empty
            // case SetRewardProgres and GetCompletedList test for.
            return (string)GetValueOrDefault(propName, null);
        }

        /// <summary>
        /// Static, so it reads the shared Application.AppOptions instance rather than this one.
        /// Each ';'-separated piece becomes an int, and a piece that does not parse becomes -1.
        /// Because entries end with ';', the last piece is empty: "0;3;" gives [0, 3, -1] and an
        /// empty string gives [-1].
        /// </summary>
        public static List<int> GetCurrentRewardActivity()
        {
            int number;
            string activityString = Application.AppOptions.CurrentRewardIndex;
            return activityString.Split(';').Select(s => int.TryParse(s, out number) ? number : -1).ToList();
        }

        /// <summary>
        /// With isIndex true the list is reset to the single entry value; otherwise value is
        /// appended, so "0;" plus 4 gives "0;4;". Both paths go through Application.AppOptions, not
        /// this instance.
        /// </summary>
        public void SetCurrentRewardActivity(int value, bool isIndex)
        {
            if (isIndex)
                Application.AppOptions.CurrentRewardIndex = value + ";";
            else
                Application.AppOptions.CurrentRewardIndex += value + ";";
        }

        public void ClearRewardsData()
        {
            // Overwrites slots 1 to 8 with "6;" whatever they held; the index list is then
            // emptied, which GetCurrentRewardActivity reads as [-1].
            for (var i = 1; i <= 8; i++)
            {
                SetRewardProgres(i, "6;", true);
            }
            Application.AppOptions.CurrentRewardIndex = string.Empty;
        }

        private static string GetRewardProgresName(int index)
        {
            // Slot 3 maps to the key "Reward3".
            return string.Format("{0}{1}", "Reward", index);
        }

        public bool[] GetCompletedList()
        {
            // Element i reports slot i + 1; a slot with nothing stored stays false.
            var completedList = new bool[8];
            for (var i = 0; i < 8; i++)
            {
                var st = GetRewardProgres(i + 1);
                if (st != null)
                {
                    // The first character, read as a digit, sets the threshold: the slot counts as
                    // complete once it holds at least that many plus one two-character entries.
                    // With "6;" leading, "6;1;2;3;4;5;6;" has length 14, and 14 / 2 = 7 >= 7, so
                    // it is complete; "6;" alone gives 1 and is not.
                    int completed = (int)char.GetNumericValue(st[0]);
                    if (st.Length / 2 >= completed + 1)
                    {
                        completedList[i] = true;
                    }
                }
            }
            return completedList;
        }
    }
}
