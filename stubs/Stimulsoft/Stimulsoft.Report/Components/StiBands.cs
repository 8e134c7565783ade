// Stand-in for the bands of Stimulsoft Reports (Stimulsoft.Report.Components: StiBand, StiPageHeaderBand,
// StiHeaderBand, StiDataBand, StiEmptyBand, StiFooterBand, StiPageFooterBand). A band is a container with a
// height and its print options.
using Stimulsoft.Base.Drawing;

namespace Stimulsoft.Report.Components
{
    public abstract class StiBand : StiContainer
    {
        public StiBrush Brush { get; set; }

        public override object Clone()
        {
            var copy = (StiBand)base.Clone();
            if (Brush != null) copy.Brush = (StiBrush)Brush.Clone();
            return copy;
        }
    }

    public class StiPageHeaderBand : StiBand
    {
    }

    public class StiPageFooterBand : StiBand
    {
    }

    public class StiHeaderBand : StiBand
    {
        public bool PrintIfEmpty { get; set; }
        public bool PrintOnAllPages { get; set; }
    }

    public class StiFooterBand : StiBand
    {
        public bool PrintIfEmpty { get; set; }
        public bool PrintOnAllPages { get; set; }
        public bool PrintAtBottom { get; set; }
    }

    public class StiDataBand : StiBand
    {
        /// <summary>The key of the business object whose rows the band repeats.</summary>
        public string BusinessObjectGuid { get; set; }
        public bool CanBreak { get; set; }
        public bool PrintIfDetailEmpty { get; set; }
    }

    public class StiEmptyBand : StiBand
    {
    }
}
