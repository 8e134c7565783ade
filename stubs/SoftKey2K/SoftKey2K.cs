// Stand-in for the USB dongle's vendor wrapper (SoftKey2K, ExEnc, Id), a device that can't be had here.
// It finds no key: every call answers with the "no key" code, so the licence check stays in force.
namespace Beldedor.Lock
{
    public class SoftKey2K
    {
        /// <summary>Code the wrapper gives when no key is plugged in.</summary>
        public const int NoKey = -92;

        public int FindPort(int start, ref string outKeyPath)
        {
            outKeyPath = string.Empty;
            return NoKey;
        }

        public int EncString(string inString, ref string outString, string keyPath)
        {
            outString = string.Empty;
            return NoKey;
        }

        public int YReadString(ref string outString, int address, int length, string hKey, string lKey, string keyPath)
        {
            outString = string.Empty;
            return NoKey;
        }

        public int YWriteString(string inString, int address, string hKey, string lKey, string keyPath)
        {
            return NoKey;
        }

        public int GetID(ref int id1, ref int id2, string keyPath)
        {
            id1 = 0;
            id2 = 0;
            return NoKey;
        }
    }

    /// <summary>The challenge sent to the key and the answer a genuine key gives; no key answers here.</summary>
    public static class ExEnc
    {
        public const string enc11bit = "challenge";
        public const string enc11bitRuturn = "answer";
    }

    /// <summary>Text shown for a network key: {0} its index, {1} its hex id.</summary>
    public static class Id
    {
        public const string WLS = "{0}:{1}";
    }
}
