/*
 * Builds the header text for a FlexGrid group row, which arrives as the converter parameter rather
 * than the value. When the parameter is a GroupRow with a group and a string is requested, it
 * reads the group description at that row's level; any other call returns the value unchanged, and
 * ConvertBack passes values through.
 */
using C1.WPF.FlexGrid;
using StringTable;
using System;
using System.Globalization;
using System.Windows.Data;

namespace GcJssConverters
{
    internal class GroupHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            GroupRow groupRow = parameter as GroupRow;
            CollectionViewGroup group = groupRow != null ? groupRow.Group : null;
            if (group != null && groupRow != null && targetType == typeof(string))
            {
                PropertyGroupDescription description = groupRow.Grid.CollectionView.GroupDescriptions[groupRow.Level] as PropertyGroupDescription;
                // A property description gives the longer format with property name, group name
                // and item count, plus a looked-up suffix that is blank when the count is exactly
                // 1; any other description kind uses the shorter name-and-count format.
                return description != null
                    ? string.Format(StringLookup.GetString(56946), description.PropertyName, group.Name, group.ItemCount, group.ItemCount == 1 ? string.Empty : StringLookup.GetString(57000))
                    : string.Format(StringLookup.GetString(56906), group.Name, group.ItemCount);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
