/*
 * Nested predicate helpers for this view model: one tests a template's Jjyj against a string-table
 * entry, and five classes each hold a DwgcList and test whether its first item's temporary file
 * extension matches a ZtbFilter. The five extension checks have identical bodies, so they give the
 * same answer for the same list and filter.
 */
using System.Collections.Generic;
using System.IO;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmJieShouTBWJWShViewModel : ModelBase
    {
        private sealed partial class MubanLookup
        {
            internal bool MatchesStatusCode(MubanList muban)
            {
                // This is an exact, case-sensitive string comparison; a null Jjyj matches only if
                // the lookup also returns null.
                return muban.Jjyj == StringTable.StringLookup.GetString(15304);
            }
        }

        /// <summary>
        /// DwgcList must be assigned and non-empty before MatchesExtension runs, because it reads
        /// element 0.
        /// </summary>
        private sealed class ImportContext
        {
            public List<ZaoJia_Property_Xz> DwgcList;

            internal bool MatchesExtension(ZtbFilter filter)
            {
                // Path.GetExtension keeps the leading dot, so "a.Tb" gives ".Tb" and filter values
                // need the dot to match; a path with no extension gives an empty string rather
                // than null.
                string extension = Path.GetExtension(DwgcList[0].FileTempPath);
                // Lowering both sides makes ".TB" equal ".tb"; only the first list item decides
                // the result.
                return extension != null && (filter.TbFilter.ToLower() == extension.ToLower() || filter.KzjFilter.ToLower() == extension.ToLower());
            }
        }

        private sealed class ImportContext2
        {
            public List<ZaoJia_Property_Xz> DwgcList;

            internal bool MatchesExtension(ZtbFilter filter)
            {
                string extension = Path.GetExtension(DwgcList[0].FileTempPath);
                return extension != null && (filter.TbFilter.ToLower() == extension.ToLower() || filter.KzjFilter.ToLower() == extension.ToLower());
            }
        }

        private sealed class ImportContext3
        {
            public List<ZaoJia_Property_Xz> DwgcList;

            internal bool MatchesExtension(ZtbFilter filter)
            {
                string extension = Path.GetExtension(DwgcList[0].FileTempPath);
                return extension != null && (filter.TbFilter.ToLower() == extension.ToLower() || filter.KzjFilter.ToLower() == extension.ToLower());
            }
        }

        private sealed class ImportContext4
        {
            public List<ZaoJia_Property_Xz> DwgcList;

            internal bool MatchesExtension(ZtbFilter filter)
            {
                string extension = Path.GetExtension(DwgcList[0].FileTempPath);
                return extension != null && (filter.TbFilter.ToLower() == extension.ToLower() || filter.KzjFilter.ToLower() == extension.ToLower());
            }
        }

        private sealed class TempExtensionFilterFourth
        {
            public List<ZaoJia_Property_Xz> DwgcList;

            internal bool MatchesExtension(ZtbFilter filter)
            {
                string extension = Path.GetExtension(DwgcList[0].FileTempPath);
                return extension != null && (filter.TbFilter.ToLower() == extension.ToLower() || filter.KzjFilter.ToLower() == extension.ToLower());
            }
        }
    }
}
