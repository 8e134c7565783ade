namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    /// <summary>
    /// The hash a compiled switch on a string computes (32-bit FNV-1a, 0 for null): the switches in
    /// GcFuctionHelper compare it against the hashes of their case texts.
    /// </summary>
    internal static class StringHasher
    {
        internal static uint ComputeStringHash(string s)
        {
            uint hash = 0;
            if (s != null)
            {
                hash = 2166136261u;
                for (int i = 0; i < s.Length; i++)
                {
                    hash = (s[i] ^ hash) * 16777619u;
                }
            }
            return hash;
        }
    }
}
