/*
 * Holds a fixed set of System.Windows.Media.Color values as independent get/set slots, with no
 * validation, logic or links between any of them.
 */
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Plain colour bag without ModelBase, so setting a property raises no change notification.
    /// Bound views see a new value only when they rebind. Color is a struct, so any property never
    /// set stays at default(Color), with all four channels zero, which is fully transparent.
    /// </summary>
    public class UserDef_Colors
    {
        /// <summary>
        /// Color is a struct, so each getter returns a copy. To change one channel, read the value,
        /// edit the copy and assign it back. Writing a channel through the property does not
        /// compile.
        /// </summary>
        public System.Windows.Media.Color ColorLTop { get; set; }
        public System.Windows.Media.Color ColorLQdElse { get; set; }
        public System.Windows.Media.Color ColorDjBt { get; set; }
        public System.Windows.Media.Color ColorDw { get; set; }
        public System.Windows.Media.Color ColorDx { get; set; }
        public System.Windows.Media.Color ColorGreater { get; set; }
        public System.Windows.Media.Color ColorJg { get; set; }
        public System.Windows.Media.Color ColorJp { get; set; }

        /// <summary>
        /// The ColorL series runs from ColorL0 to ColorL8, while the ColorFontL series stops at
        /// ColorFontL5, so ColorL6 to ColorL8 have no font slot with the same suffix.
        /// </summary>
        public System.Windows.Media.Color ColorL0 { get; set; }
        public System.Windows.Media.Color ColorL1 { get; set; }

        public System.Windows.Media.Color ColorL2 { get; set; }

        public System.Windows.Media.Color ColorL3 { get; set; }

        public System.Windows.Media.Color ColorL4 { get; set; }

        public System.Windows.Media.Color ColorL5 { get; set; }

        /// <summary>
        /// Each ColorFontL slot is stored apart from the ColorL slot with the same suffix, and
        /// nothing keeps the two in step.
        /// </summary>
        public System.Windows.Media.Color ColorFontL0 { get; set; }
        public System.Windows.Media.Color ColorFontL1 { get; set; }

        public System.Windows.Media.Color ColorFontL2 { get; set; }

        public System.Windows.Media.Color ColorFontL3 { get; set; }

        public System.Windows.Media.Color ColorFontL4 { get; set; }

        public System.Windows.Media.Color ColorFontL5 { get; set; }
        public System.Windows.Media.Color ColorL6 { get; set; }

        public System.Windows.Media.Color ColorL7 { get; set; }

        public System.Windows.Media.Color ColorL8 { get; set; }
        public System.Windows.Media.Color ColorLess { get; set; }
        public System.Windows.Media.Color ColorQtxmBt { get; set; }
        public System.Windows.Media.Color ColorQtxmMx { get; set; }
        public System.Windows.Media.Color ColorSb { get; set; }
        /// <summary>
        /// ColorSbZero is a separate slot from ColorSb, as ColorZcZero is from ColorZc, so setting
        /// one leaves the other unchanged.
        /// </summary>
        public System.Windows.Media.Color ColorSbZero { get; set; }

        public System.Windows.Media.Color ColorXm { get; set; }
        public System.Windows.Media.Color ColorZc { get; set; }
        public System.Windows.Media.Color ColorZcZero { get; set; }
        public System.Windows.Media.Color ColorZg { get; set; }
    }
}
