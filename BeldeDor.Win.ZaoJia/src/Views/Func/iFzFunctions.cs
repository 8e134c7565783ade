/*
 * Declares helpers over lists of ZaoJia_GC_Dezc nodes, where deletion and lookup treat a node
 * together with its children, plus an insertion that returns a node.
 */
using System;
using System.Collections.Generic;
using BeldeDor.Win.ZaoJiaSJ.Models;

namespace BeldeDor.Win.ZaoJia.Views.Func
{
    public interface iFzFunctions
    {
        void DeleteDezcNodeWithChild(List<ZaoJia_GC_Dezc> gDicDezc, ZaoJia_GC_Dezc rcjSel);
        List<ZaoJia_GC_Dezc> GetCurNodeAndChildren(ZaoJia_GC_Dezc rcjSel);
        ZaoJia_GC_Dezc SetRelation_Insert(int index, List<ZaoJia_GC_Dezc> ListRcjMx, ZaoJia_GC_Zhys zhys, int RcjLb, bool IsFu, bool IsPbfz);
    }
}
