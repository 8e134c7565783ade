/*
 * Checks one unit project's cost records against the form's reference lists and collects every
 * mismatch as a GcItem row in AllItems. It first derives ProjectScale and BaseUnitPrice from
 * CurrentProject.gGcList, then makes sure the project's dwgc_data is loaded, and stops early if
 * loading fails or no drawing code is found. Each check joins the project's record collections
 * with Items or PriceItems on key selectors from DelegateCache, filters the joined pairs with a
 * predicate on a shared CheckContext, and turns each surviving pair into a row. Records that match
 * no reference and have a non-zero total are written to the report instead. Afterwards, rows still
 * lacking a code are filled in, and the loaded data is released unless the project is open.
 */
#region using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJiaDb.Models;

#endregion

namespace BeldeDor.Win.ZaoJia
{
    public partial class frmCheckBphBj : C1.Win.C1Ribbon.C1RibbonForm
    {
        /// <summary>
        /// The context carries this form and the project, so the DelegateCache selectors and the
        /// context predicates used below can reach both. It must be filled before any query runs.
        /// </summary>
        private void CheckBph(ZaoJia_Property property)
        {
            CheckContext context = new CheckContext();
            context.Form = this;
            context.Project = property;

            // Reset first so that a value left over from the previous project is never reused,
            // whichever branch assigns it below.
            BaseUnitPrice = decimal.Zero;

            // In multi mode the whole ProjectSumA is the divisor. Otherwise the deduction and
            // child amounts are taken off first. Decimal division by a ProjectScale of zero throws
            // DivideByZeroException.
            if (MultiModeRadio.Checked)
            {
                ProjectScale = ProjectSumA;
                BaseUnitPrice = CurrentProject.gGcList
                    .Where(DelegateCache.Instance.PropertyTypeOneMatchThird)
                    .Sum(p => DelegateCache.Instance.PropertyZzjValueAlt(p)) / ProjectScale;
            }
            else
            {
                // Example: with ProjectSumA 1000, DeductionAmount 100 and ChildAmountSum 50,
                // ProjectScale is 850. If the three filtered sums are 2000, 200 and 100,
                // BaseUnitPrice is (2000 - 200 - 100) / 850 = 2, shown later as 200 once
                // multiplied by 100.
                ProjectScale = ProjectSumA - DeductionAmount - ChildAmountSum;
                BaseUnitPrice = (CurrentProject.gGcList
                    .Where(DelegateCache.Instance.PropertyTypeOneMatchFourth)
                    .Sum(p => DelegateCache.Instance.PropertyZzjValueSecond(p))
                    - CurrentProject.gGcList
                    .Where(DelegateCache.Instance.PropertyTypeOneMatchFifth)
                    .Sum(p => DelegateCache.Instance.PropertyZgjValueAlt(p))
                    - CurrentProject.gGcList
                    .Where(DelegateCache.Instance.PropertyTypeOneMatchSixth)
                    .Sum(p => DelegateCache.Instance.PropertyZlJeValueAlt(p))) / ProjectScale;
            }

            // The record data may not be loaded yet, so it is deserialized on demand. If that
            // fails, a message box is shown and nothing is added to AllItems for this project.
            if (context.Project.dwgc_data == null)
            {
                if (!GcOpenSave.DeserializeDWGC(context.Project, false, false, true))
                {
                    MessageBox.Show(StringTable.StringLookup.GetString(12090), StringTable.StringLookup.GetString(3186), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }

            // Without a drawing code none of the comparisons run. Only a report line carrying the
            // project name is written.
            context.DrawingCode = Document.GetDwgcPpData(context.Project);

            if (string.IsNullOrEmpty(context.DrawingCode))
            {
                AppendReportLine(context.Project.Mc + StringTable.StringLookup.GetString(13024));
                return;
            }

            // zhys exposes the three record collections that every query below reads: gDicFbfx,
            // gDicDjCsxm and gDicZjCsxm.
            var zhys = context.Project.dwgc_data.gZhys;

            #region 单价比较

            // Union drops duplicate records before the join. Join is an inner join, so a record
            // with no key match in Items is not checked here, and a key that matches several
            // entries yields one pair for each. This pass reports unit prices that
            // IsHigherPriceInUnit accepts, with no ratio columns.
            List<Pair<CostRecord, CostRecord>> pairs = zhys.gDicFbfx.Union(zhys.gDicDjCsxm)
                .Join(Items, DelegateCache.Instance.ZhysBoxFirst, DelegateCache.Instance.ZhysBoxSecond, DelegateCache.Instance.ZhysPairOf)
                .Where(context.IsHigherPriceInUnit)
                .Select(DelegateCache.Instance.ZhysPairCopy).ToList();

            foreach (var item in pairs)
            {
                AllItems.Add(new GcItem(item.c1.Xh, item.c1.Bh, item.c1.Mc,
                    StringTable.StringLookup.GetString(13072),
                    StringTable.StringLookup.GetString(12196),
                    item.c1, 2, item.c2.Zhdj, item.c1.Zhdj,
                    decimal.Zero, decimal.Zero, decimal.Zero, "", decimal.Zero, decimal.Zero));
            }

            // The ratio and base columns are percentages rounded to four places, for example a
            // ratio of 0.123456 becomes 12.3456. The message embeds the ExtraValueBox text between
            // two looked-up strings.
            pairs = zhys.gDicFbfx.Union(zhys.gDicDjCsxm)
                .Join(Items, DelegateCache.Instance.ZhysBoxThird, DelegateCache.Instance.ZhysBoxFourth, DelegateCache.Instance.ZhysPairOfAlt)
                .Where(context.IsOverThresholdInUnit)
                .Select(DelegateCache.Instance.ZhysPairCopyAlt).ToList();

            foreach (var item in pairs)
            {
                AllItems.Add(new GcItem(item.c1.Xh, item.c1.Bh, item.c1.Mc,
                    StringTable.StringLookup.GetString(13072),
                    StringTable.StringLookup.GetString(12268) + ExtraValueBox.Text + StringTable.StringLookup.GetString(2310),
                    item.c1, 2, item.c2.Zhdj, item.c1.Zhdj,
                    Math.Round(ComputeValueRatio(item.c1, item.c2, MultiModeRadio.Checked) * 100m, 4),
                    Math.Round(BaseUnitPrice * 100m, 4),
                    decimal.Zero, "", decimal.Zero, decimal.Zero));
            }

            // This pass reads only gDicFbfx, so records in gDicDjCsxm are not checked against
            // LowerLimitBox.
            pairs = zhys.gDicFbfx
                .Join(Items, DelegateCache.Instance.ZhysBoxFifth, DelegateCache.Instance.ZhysBoxSixth, DelegateCache.Instance.ZhysPairOfSecond)
                .Where(context.IsExceedingTolerance)
                .Select(DelegateCache.Instance.ZhysPairCopySecond).ToList();

            foreach (var item in pairs)
            {
                AllItems.Add(new GcItem(item.c1.Xh, item.c1.Bh, item.c1.Mc,
                    StringTable.StringLookup.GetString(13072),
                    StringTable.StringLookup.GetString(12344) + LowerLimitBox.Text + StringTable.StringLookup.GetString(2310),
                    item.c1, 2, item.c2.Zhdj, item.c1.Zhdj,
                    Math.Round(ComputeValueRatio(item.c1, item.c2, MultiModeRadio.Checked) * 100m, 4),
                    Math.Round(BaseUnitPrice * 100m, 4),
                    decimal.Zero, "", decimal.Zero, decimal.Zero));
            }

            // Same row layout as the previous passes, but it uses its own key selectors and the
            // MatchesDeviationA predicate, and the message carries TargetBox's text.
            pairs = zhys.gDicFbfx.Union(zhys.gDicDjCsxm)
                .Join(Items, DelegateCache.Instance.ZhysBoxSeventh, DelegateCache.Instance.ZhysBoxEighth, DelegateCache.Instance.CreatePairFromRecords)
                .Where(context.MatchesDeviationA)
                .Select(DelegateCache.Instance.CopyPair).ToList();

            foreach (var item in pairs)
            {
                AllItems.Add(new GcItem(item.c1.Xh, item.c1.Bh, item.c1.Mc,
                    StringTable.StringLookup.GetString(13072),
                    StringTable.StringLookup.GetString(12388) + TargetBox.Text + StringTable.StringLookup.GetString(2310),
                    item.c1, 2, item.c2.Zhdj, item.c1.Zhdj,
                    Math.Round(ComputeValueRatio(item.c1, item.c2, MultiModeRadio.Checked) * 100m, 4),
                    Math.Round(BaseUnitPrice * 100m, 4),
                    decimal.Zero, "", decimal.Zero, decimal.Zero));
            }

            // Like the pass above, but limited to gDicFbfx and filtered by MatchesDeviationB, with
            // RateBox's text in the message.
            pairs = zhys.gDicFbfx
                .Join(Items, DelegateCache.Instance.WrapCode, DelegateCache.Instance.WrapCodeOfSecond, DelegateCache.Instance.PairOrderedRecords)
                .Where(context.MatchesDeviationB)
                .Select(DelegateCache.Instance.CopyOrderedPair).ToList();

            foreach (var item in pairs)
            {
                AllItems.Add(new GcItem(item.c1.Xh, item.c1.Bh, item.c1.Mc,
                    StringTable.StringLookup.GetString(13072),
                    StringTable.StringLookup.GetString(12456) + RateBox.Text + StringTable.StringLookup.GetString(2310),
                    item.c1, 2, item.c2.Zhdj, item.c1.Zhdj,
                    Math.Round(ComputeValueRatio(item.c1, item.c2, MultiModeRadio.Checked) * 100m, 4),
                    Math.Round(BaseUnitPrice * 100m, 4),
                    decimal.Zero, "", decimal.Zero, decimal.Zero));
            }

            // Only gDicZjCsxm is checked here. These rows compare the totals (Zhhj) rather than
            // the unit prices (Zhdj), and use their own category string.
            pairs = zhys.gDicZjCsxm
                .Join(Items, DelegateCache.Instance.CodeNamePair, DelegateCache.Instance.CodeNamePairOfSecond, DelegateCache.Instance.PairSecondaryRecords)
                .Where(context.HasNewerRevision)
                .Select(DelegateCache.Instance.CopySecondaryPair).ToList();

            foreach (var item in pairs)
            {
                AllItems.Add(new GcItem(item.c1.Xh, item.c1.Bh, item.c1.Mc,
                    StringTable.StringLookup.GetString(13084),
                    StringTable.StringLookup.GetString(12500),
                    item.c1, 2, item.c2.Zhhj, item.c1.Zhhj,
                    decimal.Zero, decimal.Zero, decimal.Zero, "", decimal.Zero, decimal.Zero));
            }

            #endregion

            #region 错误提示

            // The records from all three collections that find a match by code and quantity and
            // pass MatchesActiveStatus. FirstRecord keeps one record from each pair, so the list
            // can be subtracted from the full set below.
            List<CostRecord> matchedList = zhys.gDicFbfx.Union(zhys.gDicZjCsxm).Union(zhys.gDicDjCsxm)
                .Join(Items, DelegateCache.Instance.CodeQuantityPair, DelegateCache.Instance.CodeQuantityPairOfSecond, DelegateCache.Instance.PairFilterRecords)
                .Where(context.MatchesActiveStatus)
                .Select(DelegateCache.Instance.CopyFilterPair)
                .Select(DelegateCache.Instance.FirstRecord).ToList();

            // Except uses the records' equality and also removes duplicates. What remains are
            // unmatched records, narrowed further by IsCategoryFiveOrSix.
            List<CostRecord> errGcsList = zhys.gDicFbfx.Union(zhys.gDicZjCsxm).Union(zhys.gDicDjCsxm).ToList()
                .Except(matchedList)
                .Where(DelegateCache.Instance.IsCategoryFiveOrSix)
                .ToList();

            // Each remaining record becomes a report line instead of a grid row. It joins the
            // project name, sequence number, code, name, unit, quantity, unit price and total,
            // with string 4958 between the fields.
            if (errGcsList.Any())
            {
                foreach (var item in errGcsList)
                {
                    // Records whose total is exactly zero are skipped, so they are never reported.
                    if (item.Zhhj == decimal.Zero) continue;
                    AppendReportLine(string.Concat(new object[]
                    {
                        StringTable.StringLookup.GetString(13096), context.Project.Mc,
                        StringTable.StringLookup.GetString(4958), item.Xh,
                        StringTable.StringLookup.GetString(4958), item.Bh,
                        StringTable.StringLookup.GetString(4958), item.Mc,
                        StringTable.StringLookup.GetString(4958), item.Dw,
                        StringTable.StringLookup.GetString(4958), item.Yssl,
                        StringTable.StringLookup.GetString(4958), item.Zhdj,
                        StringTable.StringLookup.GetString(4958), item.Zhhj
                    }));
                }
            }

            #endregion

            #region 检验

            // This pass joins with PriceItems instead of Items and reports the unit prices
            // accepted by HasChangedPrice.
            pairs = zhys.gDicFbfx.Union(zhys.gDicDjCsxm)
                .Join(PriceItems, DelegateCache.Instance.CleanedCostQuadOfFirst, DelegateCache.Instance.CleanedCostQuadOfSecond, DelegateCache.Instance.PairCostRecords)
                .Where(context.HasChangedPrice)
                .Select(DelegateCache.Instance.CopyCostPair).ToList();

            foreach (var item in pairs)
            {
                AllItems.Add(new GcItem(item.c1.Xh, item.c1.Bh, item.c1.Mc,
                    StringTable.StringLookup.GetString(13072),
                    StringTable.StringLookup.GetString(12576),
                    item.c1, 2, item.c2.Zhdj, item.c1.Zhdj,
                    decimal.Zero, decimal.Zero, decimal.Zero, "", decimal.Zero, decimal.Zero));
            }

            // Each category drives one run of the same material join. The list order is the order
            // in which the rows are appended.
            List<string> categories = new List<string>
            {
                StringTable.StringLookup.GetString(13114),
                StringTable.StringLookup.GetString(13126),
                StringTable.StringLookup.GetString(13138),
                StringTable.StringLookup.GetString(13150)
            };

            foreach (string category in categories)
            {
                // A new matcher is built for each category, so the predicate passed to Where is
                // bound to that category and reads the shared context through Owner.
                MatchBySameValue sameValue = new MatchBySameValue();
                sameValue.Owner = context;
                sameValue.ExpectedValue = category;

                // The query is materialized with ToList inside the loop, so each pass uses the
                // matcher for its own category.
                pairs = zhys.gDicFbfx.Union(zhys.gDicDjCsxm)
                    .Join(Items, DelegateCache.Instance.CleanedMaterialQuadOfFirst, DelegateCache.Instance.CleanedMaterialQuadOfSecond, DelegateCache.Instance.PairMaterialRecords)
                    .Where(sameValue.MatchesSameValue)
                    .Select(DelegateCache.Instance.CopyMaterialPair).ToList();

                foreach (var item in pairs)
                {
                    // The value columns come from GetItemValue, which depends on the mode radio.
                    // The last two arguments carry the quantities (Yssl) of both records.
                    AllItems.Add(new GcItem(item.c1.Xh, item.c1.Bh, item.c1.Mc,
                        StringTable.StringLookup.GetString(13072),
                        StringTable.StringLookup.GetString(13162) + sameValue.ExpectedValue + StringTable.StringLookup.GetString(13194),
                        item.c1, 2,
                        GetItemValue(item.c2, MultiModeRadio.Checked),
                        GetItemValue(item.c1, MultiModeRadio.Checked),
                        Math.Round(ComputeValueRatio(item.c1, item.c2, MultiModeRadio.Checked) * 100m, 4),
                        Math.Round(BaseUnitPrice * 100m, 4),
                        decimal.Zero, "", item.c1.Yssl, item.c2.Yssl));
                }
            }

            // The message appends DisplayText with string 12542 removed from it. The row layout
            // matches the material rows.
            pairs = zhys.gDicFbfx.Union(zhys.gDicDjCsxm)
                .Join(Items, DelegateCache.Instance.CleanedLabourQuadOfFirst, DelegateCache.Instance.CleanedLabourQuadOfSecond, DelegateCache.Instance.PairLabourRecords)
                .Where(context.HasChangedItemA)
                .Select(DelegateCache.Instance.CopyLabourPair).ToList();

            foreach (var item in pairs)
            {
                AllItems.Add(new GcItem(item.c1.Xh, item.c1.Bh, item.c1.Mc,
                    StringTable.StringLookup.GetString(13072),
                    StringTable.StringLookup.GetString(12894) + DisplayText.Replace(StringTable.StringLookup.GetString(12542), ""),
                    item.c1, 2,
                    GetItemValue(item.c2, MultiModeRadio.Checked),
                    GetItemValue(item.c1, MultiModeRadio.Checked),
                    Math.Round(ComputeValueRatio(item.c1, item.c2, MultiModeRadio.Checked) * 100m, 4),
                    Math.Round(BaseUnitPrice * 100m, 4),
                    decimal.Zero, "", item.c1.Yssl, item.c2.Yssl));
            }

            // The same layout as the labour pass, built from StatusText with string 12872 removed.
            pairs = zhys.gDicFbfx.Union(zhys.gDicDjCsxm)
                .Join(Items, DelegateCache.Instance.CleanedMachineQuadOfFirst, DelegateCache.Instance.CleanedMachineQuadOfSecond, DelegateCache.Instance.PairMachineRecords)
                .Where(context.HasChangedItemB)
                .Select(DelegateCache.Instance.CopyMachinePair).ToList();

            foreach (var item in pairs)
            {
                AllItems.Add(new GcItem(item.c1.Xh, item.c1.Bh, item.c1.Mc,
                    StringTable.StringLookup.GetString(13072),
                    StringTable.StringLookup.GetString(12844) + StatusText.Replace(StringTable.StringLookup.GetString(12872), ""),
                    item.c1, 2,
                    GetItemValue(item.c2, MultiModeRadio.Checked),
                    GetItemValue(item.c1, MultiModeRadio.Checked),
                    Math.Round(ComputeValueRatio(item.c1, item.c2, MultiModeRadio.Checked) * 100m, 4),
                    Math.Round(BaseUnitPrice * 100m, 4),
                    decimal.Zero, "", item.c1.Yssl, item.c2.Yssl));
            }

            // Limited to gDicFbfx. The ratio here comes from ComputeUnitRateRatio, and the
            // quantity column holds GetQuantityDifference instead of the two raw quantities.
            pairs = zhys.gDicFbfx
                .Join(Items, DelegateCache.Instance.CleanedOtherQuadOfFirst, DelegateCache.Instance.CleanedOtherQuadOfSecond, DelegateCache.Instance.PairOtherRecords)
                .Where(context.HasNonZeroAmount)
                .Select(DelegateCache.Instance.CopyOtherPair).ToList();

            foreach (var item in pairs)
            {
                AllItems.Add(new GcItem(item.c1.Xh, item.c1.Bh, item.c1.Mc,
                    StringTable.StringLookup.GetString(13072),
                    StringTable.StringLookup.GetString(13200),
                    item.c1, 2, item.c2.Zhdj, item.c1.Zhdj,
                    Math.Round(ComputeUnitRateRatio(item.c1, item.c2) * 100m, 4),
                    Math.Round(BaseUnitPrice * 100m, 4),
                    decimal.Zero, "", GetQuantityDifference(item.c1, item.c2), decimal.Zero));
            }

            // Like the previous pass, but it reads only gDicDjCsxm and filters with
            // HasNonZeroPendingAmount.
            pairs = zhys.gDicDjCsxm
                .Join(Items, DelegateCache.Instance.CleanedTaxQuadOfFirst, DelegateCache.Instance.CleanedTaxQuadOfSecond, DelegateCache.Instance.PairTaxRecords)
                .Where(context.HasNonZeroPendingAmount)
                .Select(DelegateCache.Instance.CopyTaxPair).ToList();

            foreach (var item in pairs)
            {
                AllItems.Add(new GcItem(item.c1.Xh, item.c1.Bh, item.c1.Mc,
                    StringTable.StringLookup.GetString(13072),
                    StringTable.StringLookup.GetString(13248),
                    item.c1, 2, item.c2.Zhdj, item.c1.Zhdj,
                    Math.Round(ComputeUnitRateRatio(item.c1, item.c2) * 100m, 4),
                    Math.Round(BaseUnitPrice * 100m, 4),
                    decimal.Zero, "", GetQuantityDifference(item.c1, item.c2), decimal.Zero));
            }

            #endregion

            // This step runs over all of AllItems, not just the rows added in this call. Any row
            // that IsCodeMissing accepts is completed through the context.
            AllItems.Where(DelegateCache.Instance.IsCodeMissing).ForEach(context.FillRecord);

            // When the project is not open, the data loaded here is disposed and cleared, so a
            // later check deserializes it again. When it is open, the data is kept.
            if (!context.Project.IsDwgcOpen)
            {
                context.Project.dwgc_data.Dispose();
                context.Project.dwgc_data = null;
            }
        }
    }
}
