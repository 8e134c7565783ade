// Stand-in for the text formats of Stimulsoft Reports (Stimulsoft.Report.Components.TextFormats:
// StiFormatService, StiNumberFormatService): how a text cell shows a number. The stand-in keeps the settings.
namespace Stimulsoft.Report.Components.TextFormats
{
    public abstract class StiFormatService
    {
    }

    public class StiNumberFormatService : StiFormatService
    {
        public StiNumberFormatService(int negativePattern, string decimalSeparator, int decimalDigits, string groupSeparator,
            int groupSize, bool useGroupSeparator, bool useLocalSetting, string nullDisplay)
        {
            NegativePattern = negativePattern;
            DecimalSeparator = decimalSeparator;
            DecimalDigits = decimalDigits;
            GroupSeparator = groupSeparator;
            GroupSize = groupSize;
            UseGroupSeparator = useGroupSeparator;
            UseLocalSetting = useLocalSetting;
            NullDisplay = nullDisplay;
        }

        public int NegativePattern { get; set; }
        public string DecimalSeparator { get; set; }
        public int DecimalDigits { get; set; }
        public string GroupSeparator { get; set; }
        public int GroupSize { get; set; }
        public bool UseGroupSeparator { get; set; }
        public bool UseLocalSetting { get; set; }
        public string NullDisplay { get; set; }
    }
}
