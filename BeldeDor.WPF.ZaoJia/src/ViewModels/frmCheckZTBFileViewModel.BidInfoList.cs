/*
 * Fills the inspection list with fixed rows, each pairing a looked-up label with a value from a
 * project's property store. Values come from the first entry of gGcList in firstProject and in
 * currentProject, followed by one row built from ExpectedTotal. Rows are appended to
 * ListAllZtbInfo in the order of the Add calls, so any view bound to the list shows them in that
 * order.
 */
using System;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZTBFileViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Appends fifteen rows without clearing ListAllZtbInfo first, so each call adds another
        /// full set. firstProject and currentProject must be assigned before it runs.
        /// </summary>
        private void BuildInfoList()
        {
            // Indexing with [0] needs each gGcList to hold at least one entry. An empty list
            // throws here, before any row is added.
            ZaoJia_Property gcpAll = firstProject.gGcList[0];
            // This second source feeds every row after the first eight.
            ZaoJia_Property gcpBdGc = currentProject.gGcList[0];

            // Each GetValue call takes two looked-up keys, and its result becomes the sixth
            // constructor argument, while the third argument is the row label. The trailing lookup
            // pair (64448, 64464) is shared by these eight rows, which marks them as the first
            // project's group.
            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(30982), "", "", gcpAll.GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49654)), StringTable.StringLookup.GetString(64448), StringTable.StringLookup.GetString(64464), null, "", ""));
            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(24520), "", "", gcpAll.GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49642)), StringTable.StringLookup.GetString(64448), StringTable.StringLookup.GetString(64464), null, "", ""));

            // The next six rows all read with the same first key (31476) and differ only in their
            // second key and label.
            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(30994), "", "", gcpAll.GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64480)), StringTable.StringLookup.GetString(64448), StringTable.StringLookup.GetString(64464), null, "", ""));
            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(64490), "", "", gcpAll.GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64504)), StringTable.StringLookup.GetString(64448), StringTable.StringLookup.GetString(64464), null, "", ""));

            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(64518), "", "", gcpAll.GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64528)), StringTable.StringLookup.GetString(64448), StringTable.StringLookup.GetString(64464), null, "", ""));
            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(64538), "", "", gcpAll.GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64552)), StringTable.StringLookup.GetString(64448), StringTable.StringLookup.GetString(64464), null, "", ""));

            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(64566), "", "", gcpAll.GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64576)), StringTable.StringLookup.GetString(64448), StringTable.StringLookup.GetString(64464), null, "", ""));
            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(64586), "", "", gcpAll.GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64596)), StringTable.StringLookup.GetString(64448), StringTable.StringLookup.GetString(64464), null, "", ""));

            // From here the rows read from the current project and carry a different trailing pair
            // (64606, 64622). The first three reuse the label and key ids of the first project's
            // first three rows, so matching values sit in both groups.
            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(30982), "", "", gcpBdGc.GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49654)), StringTable.StringLookup.GetString(64606), StringTable.StringLookup.GetString(64622), null, "", ""));
            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(24520), "", "", gcpBdGc.GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49642)), StringTable.StringLookup.GetString(64606), StringTable.StringLookup.GetString(64622), null, "", ""));

            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(30994), "", "", gcpBdGc.GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64480)), StringTable.StringLookup.GetString(64606), StringTable.StringLookup.GetString(64622), null, "", ""));
            // The rest of this group switches the first key from 31476 to 31504, so it reads
            // different entries than the first project's rows did, even where a second key such as
            // 64576 repeats.
            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(31064), "", "", gcpBdGc.GetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(64638)), StringTable.StringLookup.GetString(64606), StringTable.StringLookup.GetString(64622), null, "", ""));

            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(64648), "", "", gcpBdGc.GetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(64662)), StringTable.StringLookup.GetString(64606), StringTable.StringLookup.GetString(64622), null, "", ""));
            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(64566), "", "", gcpBdGc.GetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(64576)), StringTable.StringLookup.GetString(64606), StringTable.StringLookup.GetString(64622), null, "", ""));

            // The last row takes its value from ExpectedTotal through its default ToString rather
            // than from GetValue. It stays in the current project's group through the same
            // trailing pair.
            ListAllZtbInfo.Add(new InspectionItem2("", "", StringTable.StringLookup.GetString(64676), "", "", ExpectedTotal.ToString(), StringTable.StringLookup.GetString(64606), StringTable.StringLookup.GetString(64622), null, "", ""));

        }
    }
}
