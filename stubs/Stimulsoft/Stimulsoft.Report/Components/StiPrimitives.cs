// Stand-in for the line primitives of Stimulsoft Reports (Stimulsoft.Report.Components: StiRectanglePrimitive,
// StiStartPointPrimitive, StiEndPointPrimitive). A rectangle is drawn between a start point and an end point
// that name it by its Guid.
namespace Stimulsoft.Report.Components
{
    public abstract class StiLinePrimitive : StiComponent
    {
        /// <summary>The width of the line.</summary>
        public float Size { get; set; }
    }

    public class StiRectanglePrimitive : StiLinePrimitive
    {
        public StiRectanglePrimitive()
        {
            Size = 1;
        }

        /// <summary>The key that its start and end points refer to.</summary>
        public string Guid { get; set; }
    }

    public abstract class StiPointPrimitive : StiComponent
    {
        /// <summary>The Guid of the primitive this point belongs to.</summary>
        public string ReferenceToGuid { get; set; }
    }

    public class StiStartPointPrimitive : StiPointPrimitive
    {
    }

    public class StiEndPointPrimitive : StiPointPrimitive
    {
    }
}
