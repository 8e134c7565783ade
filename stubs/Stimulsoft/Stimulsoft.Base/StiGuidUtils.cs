// Stand-in for Stimulsoft.Base.StiGuidUtils (Stimulsoft Reports): makes the unique keys that link report
// components, such as a rectangle primitive and its start and end points.
using System;

namespace Stimulsoft.Base
{
    public static class StiGuidUtils
    {
        /// <summary>A new unique key: a GUID as 32 hex digits.</summary>
        public static string NewGuid()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
