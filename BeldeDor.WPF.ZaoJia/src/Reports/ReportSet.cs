/*
 * Carries page layout and print options for a report: a page size name and dimensions,
 * orientation, margins, header and row heights, header background text, border sizes and show or
 * hide switches. Unlike the two models it does not derive from ModelBase and raises no change
 * events, so an edit reaches a view only when the view reads the value again. Each property passes
 * straight through to its field with no validation or conversion.
 */
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.Reports;

public class ReportSet
{
    /// <summary>
    /// Fields default to null, 0 and false, so a fresh ReportSet has no page size name, zero
    /// dimensions and every switch off.
    /// </summary>
    string pageSize;
    double pageWidth;
    double marginBottom;
    double rowHeight;
    double bigTitleRowHeight;
    double smallTitleRowHeight;
    double marginRight;
    double borderInnerSize;
    double borderOuterSize;
    double pageHeight;
    double marginTop;
    double marginLeft;
    double headHeight;
    string rgbHeadbackground;
    int orientation;
    bool isFullPage;
    bool isSoftInfo;
    bool isDate;
    bool isSignatureShown;
    bool isPreparerShown;
    bool isReviewerShown;
    /// <summary>
    /// PageSize is a free string. Nothing here maps it to PageWidth or PageHeight, so the name and
    /// the dimensions are set separately and can disagree.
    /// </summary>
    public string PageSize
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => pageSize;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => pageSize = value;
    }

    public double PageWidth
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => pageWidth;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => pageWidth = value;
    }

    public double PageHeight
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => pageHeight;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => pageHeight = value;
    }

    /// <summary>
    /// Orientation is a bare int; changing it does not swap PageWidth and PageHeight here.
    /// </summary>
    public int Orientation
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => orientation;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => orientation = value;
    }

    /// <summary>
    /// Margins accept any double, including negative values, and nothing checks that they fit
    /// within the page dimensions.
    /// </summary>
    public double MarginTop
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => marginTop;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => marginTop = value;
    }

    public double MarginBottom
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => marginBottom;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => marginBottom = value;
    }

    public double MarginLeft
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => marginLeft;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => marginLeft = value;
    }

    public double MarginRight
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => marginRight;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => marginRight = value;
    }

    public double HeadHeight
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => headHeight;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => headHeight = value;
    }

    /// <summary>
    /// The header background is kept as text and not parsed here, so a malformed colour string is
    /// stored as given.
    /// </summary>
    public string RGBHeadbackground
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => rgbHeadbackground;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => rgbHeadbackground = value;
    }

    /// <summary>
    /// RowHeight, BigTitleRowHeight and SmallTitleRowHeight are independent values; none is
    /// computed from another or from HeadHeight.
    /// </summary>
    public double RowHeight
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => rowHeight;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => rowHeight = value;
    }

    public double BigTitleRowHeight
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => bigTitleRowHeight;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => bigTitleRowHeight = value;
    }

    public double SmallTitleRowHeight
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => smallTitleRowHeight;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => smallTitleRowHeight = value;
    }

    /// <summary>
    /// The switches are independent booleans, and turning one on does not change any other.
    /// </summary>
    public bool IsFullPage
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => isFullPage;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => isFullPage = value;
    }

    public bool IsSoftInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => isSoftInfo;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => isSoftInfo = value;
    }

    public bool IsDate
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => isDate;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => isDate = value;
    }

    /// <summary>
    /// These property names differ from their fields: IsQianzi reads and writes isSignatureShown,
    /// IsBzr reads and writes isPreparerShown, and IsFhr reads and writes isReviewerShown.
    /// </summary>
    public bool IsQianzi
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => isSignatureShown;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => isSignatureShown = value;
    }

    public bool IsBzr
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => isPreparerShown;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => isPreparerShown = value;
    }

    public bool IsFhr
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => isReviewerShown;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => isReviewerShown = value;
    }
    /// <summary>
    /// Inner and outer border sizes are separate values with no ordering rule between them, and
    /// either may be zero or negative.
    /// </summary>
    public double BorderInnerSize
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => borderInnerSize;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => borderInnerSize = value;
    }
    public double BorderOuterSize
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => borderOuterSize;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => borderOuterSize = value;
    }
}
