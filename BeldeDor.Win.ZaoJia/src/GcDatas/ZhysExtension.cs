namespace BeldeDor.Win.ZaoJia.GcDatas
{
    public static class ZhysExtension
    {
        /// <summary>
        /// 是否同一清单: the same code, and the same name, feature text and unit once normalised
        /// (GetChuliStr), the key the comparison views group bill items by.
        /// </summary>
        public static bool IsSameQd(this CostRecord zhys, CostRecord other)
        {
            return other != null
                && zhys.Bh == other.Bh
                && zhys.Mc.GetChuliStr() == other.Mc.GetChuliStr()
                && zhys.Qdtz.GetChuliStr() == other.Qdtz.GetChuliStr()
                && zhys.Dw.GetChuliStr() == other.Dw.GetChuliStr();
        }
    }
}
