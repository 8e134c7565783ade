// Stand-in for the network dongle's COM class NetRockey4NDCom.CCNetRockey4ND, a device that can't be had here.
// Every function answers with an error code: no key is found, opened or closed.
using System.Runtime.InteropServices;

namespace NetRockey4NDCom
{
    [Guid("2454DF4F-ACB7-4C90-AC97-A76DCE96C2A4")]
    public class CCNetRockey4ND
    {
        /// <summary>Error code for "no network key found".</summary>
        public const ulong NotFound = 3;

        public ulong NetRockey(ushort function, ref ushort handle, ref uint lp1, ref uint lp2, ref ushort p1, ref ushort p2, ref ushort p3, ref ushort p4, ref object buffer)
        {
            return NotFound;
        }
    }
}
