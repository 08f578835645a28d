/*
 * Supplies the default quality key: the IQualitySetting default key from the framework rules, or
 * "Normal" when that key is null or empty.
 */
using PRIBEVAN;

namespace PRIBEVAN.Quality
{
    public class QualitySettingService : Service<QualitySettingService>
    {
        public const string QualitySettingProperty = "Quality";

        public const string FallbackDefaultQualityKey = "Normal";

        public string DefaultQuality
        {
            get
            {
                var ruleDefaultQuality = GameRules<FrameworkRules>.GetDefaultKey<IQualitySetting>();
                return (string.IsNullOrEmpty(ruleDefaultQuality)) ? FallbackDefaultQualityKey : ruleDefaultQuality;
            }
        }
    }
}
