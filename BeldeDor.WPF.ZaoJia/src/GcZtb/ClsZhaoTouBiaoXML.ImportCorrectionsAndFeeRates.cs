/*
 * Adapts a bid-invitation project loaded from XML before it is priced: it fills and trims the
 * quota resource rows, decides whether per-hundred-plant quantities must be scaled, and realigns
 * the resource summary and its prices. ApplyBidInvitationData works in stages on one
 * ZaoJia_Property. Each stage reads the rows the stage before changed, and the instance flags
 * choose which stages run. SetFL_FromQfid is a separate static helper that derives management-fee
 * and profit rates from the amounts of a budget item.
 */
namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    using BeldeDor.WPF.ZaoJia.Common;
    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using BeldeDor.WPF.ZaoJia.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.Models.DbDatas;
    using BeldeDor.WPF.ZaoJia.Models.GcDatas;
    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;

    public partial class ClsZhaoTouBiaoXML
    {
        #region Methods

        /// <summary>
        /// Instance method; zaoJiaProperty defaults to null but is dereferenced without a check, so
        /// callers must pass a loaded unit project. Resource rows are joined to the project summary
        /// by code. Each matched row gets a sequential RcjID starting at 1 and takes the summary's
        /// name, unit, prices and category.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        private void ApplyBidInvitationData( ZaoJia_Property zaoJiaProperty = null )
        {
            if ( BzdeFlag )
                return;

            var rcjId = 1;
            var dwgcData = zaoJiaProperty;
            //不是标准的的招投标文件转换进造价，需要补充相应的修正系数、地区调整系数等变动

            var rcjDezcList =
                dwgcData.dwgc_data.gGchz.gDicRcjHz.Join( dwgcData.dwgc_data.gZhys.gDicDezc, x => x.Bh, y => y.RcjBh, ( x, y ) => new { x.Bh, x.Mc, x.Dw, x.Dej, x.Xxj, x.RcjLb, x.RcjLbMx, item = y } )
                    .ToList();

            foreach ( var item in rcjDezcList )
            {
                item.item.RcjID = rcjId++;
                item.item.Bh = item.Bh;
                item.item.Mc = item.Mc;
                item.item.Dw = item.Dw;
                item.item.Dej = item.Dej;
                item.item.Xxj = item.Xxj;
                item.item.RcjLb = item.RcjLb;
                item.item.RcjLbMx = item.RcjLbMx;
                // Category 3 rows have their PbLb and detail category reset to 0, overriding the
                // value just copied.
                if ( item.item.RcjLb == 3 )
                {
                    item.item.PbLb = 0;
                    item.item.RcjLbMx = 0;
                }

                // m_BolChuliSpeCL skips only the duplicate removal below; the fields above are
                // already copied.
                if ( item.item.Dw == "100株" || item.item.Dw == "百株" )
                {
                    if ( m_BolChuliSpeCL )
                        continue;

                    // Every joined entry with the same code repeats this check, so removals
                    // continue until one row with that code remains. For example, three rows give
                    // 3 → 2 → 1.
                    var dezcCount = dwgcData.dwgc_data.gZhys.gDicDezc.Count( j => j.RcjBh == item.item.Bh );
                    if ( dezcCount > 1 )
                    {
                        // The row removed is the one with the largest Sl, or the smallest Sl when
                        // any of them is negative. With Sl values 2, 5 and −1, the row with −1
                        // goes first.
                        var firsttemp = dwgcData.dwgc_data.gZhys.gDicDezc.Where( j => j.RcjBh == item.item.Bh ).ToList().Max( j => j.Sl );
                        if ( dwgcData.dwgc_data.gZhys.gDicDezc.Where( j => j.RcjBh == item.item.Bh ).ToList().Any( j => j.Sl < 0 ) )
                            firsttemp = dwgcData.dwgc_data.gZhys.gDicDezc.Where( j => j.RcjBh == item.item.Bh ).ToList().Min( j => j.Sl );

                        var firstitem = dwgcData.dwgc_data.gZhys.gDicDezc.FirstOrDefault( j => j.RcjBh == item.item.Bh && j.Sl == firsttemp );
                        dwgcData.dwgc_data.gZhys.gDicDezc.Remove( firstitem );
                    }
                }
            }

            var m_bol100_sl = false;
            var zsfSub = dwgcData.dwgc_data.gZhys.gDicDezc.Where( d => d.CSXMBH != "" );

            // Only the first row whose CSXMBH resolves to a sub-item and whose BdzyBh is found in
            // the database quota decides the flag; the loop breaks after it.
            foreach ( var d in zsfSub )
            {
                if ( d == null )
                    continue;
                var firstsubjob = dwgcData.dwgc_data.gZhys.gDicFbfx.FirstOrDefault( dfbfx => dfbfx.Bh == d.CSXMBH );
                if ( firstsubjob == null )
                    continue;
                var zsftemp = DbEntrance.getInstance().GetDezc( ProjectCode, HardwareInfo.MingChengChuLi( firstsubjob.Bh ), 1M, 1 );
                var firstzsftemp = zsftemp.FirstOrDefault( t => t.BdzyBh == d.BdzyBh );
                if ( firstzsftemp == null )
                    continue;
                // If the stored quantity is 100 times the row's quantity, for example 0.05 against
                // 5, the project is taken to be in single units and all per-hundred rows are
                // scaled.
                if ( d.Sl * 100 == firstzsftemp.Sl )
                    m_bol100_sl = true;
                break;
            }

            //大于100株的定额在入造价的时候同步改为百株
            if ( m_bol100_sl )
            {
                //所有子目的定额含量扩大100倍
                var rcjDezc100 = dwgcData.dwgc_data.gGchz.gDicRcjHz.Join( dwgcData.dwgc_data.gZhys.gDicDezc, x => x.Bh, y => y.RcjBh, ( x, y ) => new { item = y, x.Mc, x.Dej } );
                // The rows are joined with the summary again, so only rows whose code exists there
                // are scaled.
                foreach ( var sub in rcjDezc100.Where( a => a.item.Dw == "100株" || a.item.Dw == "百株" ) )
                {
                    if ( m_BolChuliSpeCL )
                        continue;
                    sub.item.Sl = sub.item.Sl * 100; //100株
                    sub.item.Desl = sub.item.Desl * 100; //100株
                }
            }

            // Only rows with a non-zero RcjZE are passed on when importing items.
            if ( m_BolImportJXZC )
            {
                //获取数据，以及赋值进工程
                new GcDataOperate().AddGjItemsFromGroups( XmProjectData, dwgcData, ProjectCode, dwgcData.dwgc_data.gZhys.gDicDezc.Where( a => a.RcjZE != 0 ).ToList() );
            }

            //招标文档不涉及到父子递子的内容
            GcDataArrange.InitialDezcParentAndChildren( dwgcData, dwgcData.dwgc_data.gZhys.gDicFbfx.Union( dwgcData.dwgc_data.gZhys.gDicDjCsxm ).ToList() );

            //使工程人材机和定额子目一致
            GcDataArrange.TZRcjHzFromDezc( XmProjectData, dwgcData, dwgcData.dwgc_data.gZhys.gDicDezc.ToList(), false );

            //判断是否设置指数分类
            if ( ApplySbSjflFlag )
            {
                foreach ( var rcj in dwgcData.dwgc_data.gGchz.gDicRcjHz )
                {
                    // The first database record for the code supplies the index class. Without
                    // one, a class is initialised only when none is set yet.
                    var zslb = DbEntrance.getInstance().GetRcjZm( ProjectCode, rcj.Bh ).FirstOrDefault();
                    if ( zslb != null )
                    {
                        GcDataArrange.SetYgzDej( XmProjectData, dwgcData, zslb );
                        rcj.Sjfl = zslb.Sjfl;
                    }
                    else if ( rcj.Sjfl == 0 )
                    {
                        GcDataArrange.InitialYgzRcjHzSjfl( XmProjectData, rcj );
                    }
                }
            }

            // For detail category 11, Xxj is copied from a reference entry. A "%" unit takes it
            // from the adjustment-coefficient entry. Each name fragment takes it from the first
            // summary entry containing that fragment, which may be the item itself. When several
            // fragments match, the last match wins.
            foreach ( var item2 in dwgcData.dwgc_data.gGchz.gDicRcjHz.Where( gch => gch.RcjLbMx == 11 ).ToList() )
            {
                if ( item2.Dw == "%" )
                {
                    var rcjtemp = dwgcData.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault( d => d.Mc == "调差系数" );
                    if ( rcjtemp != null )
                    {
                        item2.Xxj = rcjtemp.Xxj;
                    }
                }

                if ( item2.Mc.IndexOf( "园林绿化工", StringComparison.Ordinal ) >= 0 )
                {
                    var rcjtemp = dwgcData.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault( d => d.Mc.IndexOf( "园林绿化工", StringComparison.Ordinal ) >= 0 );
                    if ( rcjtemp != null )
                    {
                        item2.Xxj = rcjtemp.Xxj;
                    }
                }

                if ( item2.Mc.IndexOf( "汽车挂车", StringComparison.Ordinal ) >= 0 )
                {
                    var rcjtemp = dwgcData.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault( d => d.Mc.IndexOf( "汽车挂车", StringComparison.Ordinal ) >= 0 );
                    if ( rcjtemp != null )
                    {
                        item2.Xxj = rcjtemp.Xxj;
                    }
                }

                if ( item2.Mc.IndexOf( "工程车", StringComparison.Ordinal ) >= 0 )
                {
                    var rcjtemp = dwgcData.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault( d => d.Mc.IndexOf( "工程车", StringComparison.Ordinal ) >= 0 );
                    if ( rcjtemp != null )
                    {
                        item2.Xxj = rcjtemp.Xxj;
                    }
                }

                if ( item2.Mc.IndexOf( "载货汽车", StringComparison.Ordinal ) >= 0 )
                {
                    var rcjtemp = dwgcData.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault( d => d.Mc.IndexOf( "载货汽车", StringComparison.Ordinal ) >= 0 );
                    if ( rcjtemp != null )
                    {
                        item2.Xxj = rcjtemp.Xxj;
                    }
                }

                // Same rule for a fragment read from the string table.
                if ( item2.Mc.IndexOf( StringTable.StringLookup.GetString( 61090 ), StringComparison.Ordinal ) >= 0 )
                {
                    var rcjtemp = dwgcData.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault( d => d.Mc.IndexOf( StringTable.StringLookup.GetString( 61090 ), StringComparison.Ordinal ) >= 0 );
                    if ( rcjtemp != null )
                    {
                        item2.Xxj = rcjtemp.Xxj;
                    }
                }

                // A non-zero Xxj goes through mode 0. Otherwise the tax-inclusive and
                // tax-exclusive prices fall back to the quota price, and the update uses mode 1.
                if ( item2.Xxj != 0 )
                {
                    GcDataArrange.UpdateRcjXxj( XmProjectData, dwgcData, item2, 0 ); //典型机械预算价相同，则修改定额预算价和定额合计
                }
                else
                {
                    item2.Hsdj = item2.Dej;
                    item2.Csdj = item2.Dej;
                    GcDataArrange.UpdateRcjXxj( XmProjectData, dwgcData, item2, 1 );
                }
            }


            //材料单价统一入造价时候0处理
            foreach ( var rcjhz1 in dwgcData.dwgc_data.gGchz.gDicRcjHz.Where( r => r.RcjLb == 1 ) )
            {
                // Materials with no Xxj take the quota price. For example, Dej 12.5 gives Xxj,
                // Hsdj and Csdj all 12.5 before the update.
                if ( rcjhz1.Xxj == 0 )
                    rcjhz1.Xxj = rcjhz1.Dej;
                rcjhz1.Hsdj = rcjhz1.Xxj;
                rcjhz1.Csdj = rcjhz1.Xxj;
                GcDataArrange.UpdateRcjXxj( XmProjectData, dwgcData, rcjhz1, 0 ); //典型机械预算价相同，则修改定额预算价和定额合计
            }
        }

        /// <summary>
        /// Items with a non-zero Fbcch are left untouched. The others first get their rates from
        /// GcDataInitial, and only when bolFsFl is set are those rates recomputed from amounts.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        public static void SetFL_FromQfid( XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Zhys zhys, Boolean bolFsFl = false )
        {
            if ( zhys.Fbcch != 0 )
                return;

            GcDataInitial.SetFL_FromQfid( xmpro, dwgc, zhys, null );

            //只有方式计费，才按方式处理费率
            if ( bolFsFl )
            {
                var jjcxtype = string.Empty;
                // With no matching entry, jjcxtype stays empty and the labour-only base is used.
                var jjcx = dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault( a => a.Qfid == zhys.Qfid );
                if ( jjcx != null )
                    jjcxtype = jjcx.Jsgs.ToUpper();

                //是否按方式计费
                var jjFsFl = xmpro.gGcList[0].GetValue( "方式费率", "1" );
                // A rule naming both FS and GL divides by labour plus machinery. For example, Glf
                // 300, Rgjj 1000 and Jxjj 500 give 300 / 1500 = 0.2.
                if ( jjcxtype.IndexOf( "FS", StringComparison.Ordinal ) >= 0 && jjcxtype.IndexOf( "GL", StringComparison.Ordinal ) >= 0 )
                {
                    // Any exception is swallowed. A rate already assigned stays, and the one that
                    // failed keeps its earlier value.
                    try
                    {
                        zhys.Glffl = ( zhys.Glf / ( zhys.Rgjj + zhys.Jxjj ) ).Round( jjFsFl == "1" ? 2 : 4 );
                        zhys.Lrfl = ( zhys.Lr / ( zhys.Rgjj + zhys.Jxjj ) ).Round( jjFsFl == "1" ? 2 : 4 );
                    }
                    catch { }
                }
                else
                {
                    try
                    {
                        // Otherwise only labour is the base. With the same amounts, 300 / 1000 =
                        // 0.3.
                        zhys.Glffl = ( zhys.Glf / zhys.Rgjj ).Round( jjFsFl == "1" ? 2 : 4 );
                        zhys.Lrfl = ( zhys.Lr / zhys.Rgjj ).Round( jjFsFl == "1" ? 2 : 4 );
                    }
                    catch { }
                }
            }
        }

        #endregion
    }
}
