using System;

using System.Collections;

using System.Collections.Generic;

using System.Data;

using System.Linq;


#if !WINFORMS
using System.Windows.Media;
#endif

using System.Reflection;

using System.Linq.Expressions;

using System.Windows;

using System.IO;

using System.Runtime.Serialization.Formatters.Binary;

#if !WINFORMS
using System.Windows.Controls;
#endif

#if WINFORMS
namespace BeldeDor.Win.ZaoJia.Common.Helpers
#else
namespace BeldeDor.WPF.ZaoJia.Common.Helpers
#endif

{
    /// <summary>

    /// 实体实现帮助类

    /// </summary>

    public static class EntityHelper

    {

        /// <summary>

        /// 对IList集合进行复制

        /// </summary>

        /// <param name="oSource"></param>

        /// <returns></returns>

        public static object CreateListFromList(object oSource)

        {

            if (oSource == null)

                return null;



            // The copy has the source's runtime type, which needs a public parameterless
            // constructor plus public GetEnumerator and Add methods. Strings and value types are
            // added as they are; each other element is copied with DeepCopyObj into a fresh
            // instance of its own runtime type.
            Type newType = oSource.GetType();

            object newObj = Activator.CreateInstance(newType);



            IEnumerator IEnum = (IEnumerator)newType.GetMethod("GetEnumerator")

                .Invoke(oSource, new object[] { });

         

            while (IEnum.MoveNext())

            {

                object obj = IEnum.Current;

                if (!(obj is string) && !obj.GetType().IsValueType)
                {
                    obj = Activator.CreateInstance(IEnum.Current.GetType());

                    DeepCopyObj(IEnum.Current, obj);
                }



                newType.GetMethod("Add")

                    .Invoke(newObj, new object[] { obj });

            }



            return newObj;

        }





        /// <summary>

        /// 数据元素转化

        /// </summary>

        /// <typeparam name="TResult">结果类型</typeparam>

        /// <param name="dt"></param>

        /// <returns></returns>

        public static List<TResult> DatabTableToList<TResult>(this DataTable dt) where TResult : class, new()

        {

            List<PropertyInfo> propertyInfos = new List<PropertyInfo>();

            Type resultType = typeof(TResult);

            // Only properties whose name matches a column are filled; all others keep their
            // default. DBNull leaves the property at its default.
            Array.ForEach(resultType.GetProperties(), p =>

            {

                if (dt.Columns.IndexOf(p.Name) != -1)

                {

                    propertyInfos.Add(p);

                }

            });



            List<TResult> list = new List < TResult >();   

            foreach (DataRow row in dt.Rows)

            {

                TResult tResult = new TResult();

                propertyInfos.ForEach(p =>

                {

                    if (row[p.Name] != DBNull.Value)

                    {

                        // Int64 column values are narrowed to Int32, for providers that return
                        // 64-bit integers for integer columns. A value above Int32.MaxValue throws
                        // OverflowException.
                        if(row[p.Name].GetType()==typeof(Int64))

                            p.SetValue(tResult, Convert.ToInt32(row[p.Name]), null);

                        else

                            p.SetValue(tResult, row[p.Name], null);

                    }

                        

                });

                list.Add(tResult);

            }

            return list;

        }





        /// <summary>
        /// Fills two parallel lists from the same rows, one TResult and one TResultModel per row,
        /// in row order. TResult properties whose type name contains "Model" are excluded, so
        /// nested model objects are not read from columns.
        /// </summary>
        public static void DatabTableToListVmModel<TResult, TResultModel>(DataTable dt, out List<TResult> oblistTResult, out List<TResultModel> oblistTResultModel)
            where TResult : class, new()
            where TResultModel : class, new()
        {


            List<PropertyInfo> propertyInfos = new List<PropertyInfo>();
            Type resultType = typeof(TResult);
            Type resultvmType = typeof(TResultModel);
            var strs = new List<string>();
            var strs1 = new List<string>();

            var pro = resultType.GetProperties();

            for (int i = 0; i < pro.Length; i++)
            {
                strs.Add(pro[i].Name);
            }

            var pro1 = resultvmType.GetProperties();

            for (int i = 0; i < pro1.Length; i++)
            {
                strs1.Add(pro1[i].Name);
            }

            PropertyInfo[] propertyInfos1 = null;
            var pros = new List<PropertyInfo>();

            var pro5 = resultType.GetProperties();

            foreach (PropertyInfo item in pro5)
            {
                if (!item.PropertyType.Name.Contains("Model"))
                {
                    pros.Add(item);
                }
            }

            propertyInfos1 = pros.ToArray();

            Array.ForEach(resultvmType.GetProperties(), p =>
            {
                if (dt.Columns.IndexOf(p.Name) != -1)
                {
                    propertyInfos.Add(p);
                }
            });
            Array.ForEach(propertyInfos1, p =>
            {
                if (dt.Columns.IndexOf(p.Name) != -1)
                {
                    propertyInfos.Add(p);
                }
            });

            oblistTResultModel = new List<TResultModel>();
            oblistTResult = new List<TResult>();

            foreach (DataRow row in dt.Rows)
            {
                
                TResultModel tResultModel = new TResultModel();
                TResult tResult = new TResult();
                // propertyInfos holds PropertyInfo objects from both types; each one is applied
                // only to an object of the type it was read from.
                propertyInfos.ForEach(p =>
                {
                    if (row[p.Name] != DBNull.Value)
                    {
                        if (strs1.Contains(p.Name) && p.ReflectedType == resultvmType)
                        {
                            p.SetValue(tResultModel, row[p.Name], null);
                        }
                    }

                });
                propertyInfos.ForEach(p =>
                {
                    if (row[p.Name] != DBNull.Value)
                    {
                        if (strs.Contains(p.Name) && p.ReflectedType == resultType)
                        {
                            p.SetValue(tResult, row[p.Name], null);
                        }
                    }

                });

                oblistTResultModel.Add(tResultModel);
                oblistTResult.Add(tResult);


            }

         
        }






        /// <summary>

        /// 进行深度复制

        /// </summary>

        public static void DeepCopyObj<T>(T oSource, T oNewObj)

        {

            if (oSource == null)

                return;

            // The new instance is assigned only to the parameter, so the caller never receives it
            // when it passes null.
            if (oNewObj == null)

                oNewObj = (T)Activator.CreateInstance(oSource.GetType());



            PropertyInfo[] aProper = oNewObj.GetType().GetProperties();

            for (int i = 0; i < aProper.Length; i++)

            {

                PropertyInfo oPropInfo = aProper[i];

                // Properties typed List or IList are rebuilt item by item; other non-System
                // reference types recurse into the target's value, created when it is missing;
                // non-System value types and writable System properties are copied as they are.
                if (oPropInfo.PropertyType.Name == "IList`1" || oPropInfo.PropertyType.Name == "List`1")

                    oPropInfo.SetValue(oNewObj, CreateListFromList(oPropInfo.GetValue(oSource, null)), null);

                else if (oPropInfo.PropertyType.Namespace != "System")

                {

                    object oSrcVal = oPropInfo.GetValue(oSource, null);
                    object oNewVal = oPropInfo.GetValue(oNewObj, null);
                    if (oPropInfo.PropertyType.IsValueType && oPropInfo.CanWrite)
                    {
                        oPropInfo.SetValue(oNewObj, oSrcVal, null);
                    }
                    else if (oNewVal == null && oSrcVal != null && oPropInfo.CanWrite)
                    {
                        oNewVal = Activator.CreateInstance(oSrcVal.GetType());
                        DeepCopyObj(oSrcVal, oNewVal);
                        oPropInfo.SetValue(oNewObj, oNewVal, null);
                    }
                    else
                    {
                        DeepCopyObj(oSrcVal, oNewVal);
                    }

                }

                else if (oPropInfo.CanWrite)

                {

                    oPropInfo.SetValue(oNewObj, oPropInfo.GetValue(oSource, null), null);

                }

            }

        }





        public static T DeepCopyObject<T>(T oSource)
        {
            T newEntity = Activator.CreateInstance<T>();
            var ps = typeof(T).GetProperties();
            // Only properties declared on T itself are copied, not inherited ones. Reference
            // values are shared with the source, so this copy is shallow.
            var pss = from c in ps where c.DeclaringType == typeof(T) select c;
            foreach (var p in pss)
            {
                if (p.CanWrite)
                {
                    p.SetValue(newEntity, p.GetValue(oSource, null), null);
                }
            }
            return newEntity;
        }

        public static void DeepCopyObject<T>(T oSource, T newSource)
        {
         
            var ps = typeof(T).GetProperties();
            var pss = from c in ps where c.DeclaringType == typeof(T) select c;
            foreach (var p in pss)
            {
                if (p.CanWrite)
                {
                    p.SetValue(newSource, p.GetValue(oSource, null), null);
                }
            }
        }





        /// <summary>

        /// 深度复制一个对象，此方法包含了对象的属性等一系列子对象的复制;如果类型没有可序列化标记，则返回该类型的新实例

        /// </summary>

        /// <typeparam name="T">复制对象的类型</typeparam>

        /// <param name="oSource">源对象</param>

        /// <returns>复制后的对象</returns>

        public static T DeepCopyObjectWithSerializable<T>(this T oSource)

        {

            if (oSource == null)

                return oSource;



            // A type without the Serializable flag yields a fresh default instance, not a copy.
            if (!typeof(T).Attributes.HasFlag(TypeAttributes.Serializable))

                return Activator.CreateInstance<T>();



            BinaryFormatter serializer = new BinaryFormatter();

            MemoryStream memoryStream = new MemoryStream(); //分配句柄，用来保存复制的目标对象

            


            // BinaryFormatter copies the whole object graph, so every reachable member must also
            // be serializable or Serialize throws.
            serializer.Serialize(memoryStream, oSource); //序列化源对象，将源对象写入stream中



            memoryStream.Position = 0; // 设置当前流的位置为流的开始 



            object oNewObj = serializer.Deserialize(memoryStream);

            memoryStream.Close();                 //释放资源  

            serializer = null; // 释放内冲



            return (T)oNewObj;

        }



        /// <summary>

        /// 延迟指定的毫秒数执行指定的方法;如果一定的时间内连续执行，则全被忽略，只执行最一次的方法调用

        /// </summary>

        /// <param name="sec"></param>

        public static void DelayExecuteOnce(ref System.Threading.Timer ti, System.Threading.TimerCallback cb, object obj, System.Diagnostics.Stopwatch st, int sec = 100)

        {

            if (!st.IsRunning)

            {

                st.Start();

            }

            // Stopping first freezes ElapsedMilliseconds at the gap since the previous call; on
            // the first call this is near zero.
            st.Stop();

            if (st.ElapsedMilliseconds < sec && ti != null)

            {

                // Due time and period of -1 disable the old timer without disposing it.
                ti.Change(-1, -1);

            }

            // Period -1 makes the timer fire once only.
            ti = new System.Threading.Timer(cb, obj, sec, -1);

            // Restart zeroes the stopwatch so the next call measures from this one.
            st.Restart();

        }



        public static DataTable ListToDataTable(IEnumerable list)

        {



            List<PropertyInfo> propertyInfos = new List<PropertyInfo>();

            // The element type comes from AsQueryable on a non-generic sequence, so without a
            // generic IEnumerable<T> this is object and the table gets no columns.
            Type elementType = list.AsQueryable().ElementType;



            DataTable dataTable = new DataTable();

            Array.ForEach(elementType.GetProperties(), p =>

            {

                propertyInfos.Add(p);

                dataTable.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);

            });



            foreach (var obj in list)

            {

                var value = dataTable.NewRow();

                propertyInfos.ForEach(p => value[p.Name] = p.GetValue(obj, null) ?? DBNull.Value);

                dataTable.Rows.Add(value);

            }



            return dataTable;

        }



        public static DataTable ListToDataTable<TResult>(IEnumerable<TResult> value) where TResult : class

        {

            List<PropertyInfo> propertyInfos = new List<PropertyInfo>();

            Type resultType = typeof(TResult);

            DataTable dataTable = new DataTable();

            Array.ForEach(resultType.GetProperties(), p =>

            {

                propertyInfos.Add(p);

                dataTable.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);

            });

            foreach (TResult item in value)

            {

                DataRow dataRow = dataTable.NewRow();

                propertyInfos.ForEach(p => dataRow[p.Name] = p.GetValue(item, null) ?? DBNull.Value);

                dataTable.Rows.Add(dataRow);

            }



            return dataTable;

        }

#if !WINFORMS
        /// <summary>

        /// 传入一个控件等待控件完全加载完毕

        /// </summary>

        /// <param name="uccontrol"></param>

        /// <param name="deep"></param>

        public static void OnAllLogicalTreeLoaded(DependencyObject uccontrol, int deep = 0)

        {

            if (deep > 6)

                return;



            if (uccontrol is UserControl)

            {

                bool isLoaded = false;

                do

                {

                    // Send priority puts the IsLoaded read ahead of queued work; the 5 ms sleep
                    // keeps the polling loop from saturating a core.
                    uccontrol.Dispatcher.Invoke(new Action(() => isLoaded = (uccontrol as UserControl).IsLoaded), System.Windows.Threading.DispatcherPriority.Send);

                    System.Threading.Thread.Sleep(5);

                } while (!isLoaded);

            }



            // Children are copied out inside the dispatcher call so the recursion below, which
            // blocks and sleeps, runs on the calling thread and not on the UI thread.
            List<object> objs = new List<object>();

                uccontrol.Dispatcher.Invoke(new Action(() =>
                {
                    foreach (var obj in LogicalTreeHelper.GetChildren(uccontrol))

                    {
                        objs.Add(obj);

                    }
                })
            , System.Windows.Threading.DispatcherPriority.Send);            

            foreach (var obj in objs)

            {

                // Logical children may be plain objects such as strings, which have no tree to
                // walk.
                if (!(obj is DependencyObject))

                    continue;



                OnAllLogicalTreeLoaded(obj as DependencyObject, deep + 1);

            }

        }
#endif



        

        /// <summary>
        /// Parses Value by the property's exact type name. Nullable types fall to default and get a
        /// string, which throws.
        /// </summary>
        public static void SetValue<T>(T entity, PropertyInfo pi, string Value)
        {
            string dataType = pi.PropertyType.ToString();
            switch (dataType)
            {
                case "System.DateTime":
                    pi.SetValue(entity, Convert.ToDateTime(Value), null);
                    break;
                // Char and Byte are parsed into their own types.
                case "System.Char":
                    pi.SetValue(entity, Convert.ToChar(Value), null);
                    break;
                case "System.Int16":
                    pi.SetValue(entity, Convert.ToInt16(Value), null);
                    break;
                case "System.Int32":
                    pi.SetValue(entity, Convert.ToInt32(Value), null);
                    break;
                case "System.Int64":
                    pi.SetValue(entity, Convert.ToInt64(Value), null);
                    break;
                case "System.Byte":
                    pi.SetValue(entity, Convert.ToByte(Value), null);
                    break;
                case "System.UInt64":
                    pi.SetValue(entity, Convert.ToUInt64(Value), null);
                    break;
                case "System.Byte[]":
                    pi.SetValue(entity, Convert.FromBase64String(Value), null);
                    break;
                case "System.Decimal":
                    pi.SetValue(entity, Convert.ToDecimal(Value), null);
                    break;
                case "System.Double":
                    pi.SetValue(entity, Convert.ToDouble(Value), null);
                    break;
                case "System.Boolean":
                    pi.SetValue(entity, Convert.ToBoolean(Value), null);
                    break;
#if !WINFORMS
                case "System.Windows.Media.Color":
                    // A Color needs four comma-separated bytes in A,R,G,B order, for example
                    // "255,0,128,0".
                    string[] cstrs = Value.Split(',');
                    if (cstrs.Count() == 4)
                    {
                        pi.SetValue(entity, System.Windows.Media.Color.FromArgb(Convert.ToByte(cstrs[0]),
                            Convert.ToByte(cstrs[1]),
                            Convert.ToByte(cstrs[2]),
                            Convert.ToByte(cstrs[3])), null);
                    }
                    else
                    {
                        // Other inputs put a string into a Color property, which throws.
                        pi.SetValue(entity, Value ?? "", null);
                    }
                    break;              
                case "System.Windows.Visibility":
                    if (Value == "Visible")
                    {
                        pi.SetValue(entity, System.Windows.Visibility.Visible, null);
                    }
                    else if (Value == "Collapsed")
                    {
                        pi.SetValue(entity, System.Windows.Visibility.Collapsed, null);
                    }
                    else
                    {
                        // Every value other than "Visible" and "Collapsed", null included, maps to
                        // Hidden.
                        pi.SetValue(entity, System.Windows.Visibility.Hidden, null);
                    }
                    break;
#endif
                case "System.Single":
                    pi.SetValue(entity, Convert.ToSingle(Value), null);
                    break;
                case "System.Drawing.FontStyle":
                    pi.SetValue(entity, (System.Drawing.FontStyle)Enum.Parse(typeof(System.Drawing.FontStyle), Value, true), null);
                    break;
                default:
                    pi.SetValue(entity, Value ?? "", null);
                    break;
            }
        }

        public static void SetValueDefault<T>(T entity, PropertyInfo pi)
        {
            string dataType = pi.PropertyType.ToString();
            switch (dataType)
            {
                case "System.DateTime":
                    // Passing null for a DateTime property sets DateTime.MinValue.
                    pi.SetValue(entity, null, null);
                    break;
                case "System.Char":
                case "System.Int16":
                case "System.Int32":
                case "System.Int64":
                case "System.Byte":
                case "System.UInt64":
                case "System.Decimal":
                case "System.Double":
                case "System.Single":
                    // Numeric types get a zero of their own type through ChangeType.
                    pi.SetValue(entity, pi.PropertyType.IsPrimitive || pi.PropertyType == typeof(decimal) ? Convert.ChangeType(0, pi.PropertyType) : 0, null);
                    break;
                case "System.Byte[]":
                    pi.SetValue(entity, new byte[0], null);
                    break;
                case "System.Boolean":
                    pi.SetValue(entity, Convert.ToBoolean(false), null);
                    break;
#if !WINFORMS
                case "System.Windows.Media.Color":
                    pi.SetValue(entity, System.Windows.Media.Color.FromArgb(100, 100, 100, 100), null);
                    break;                
                case "System.Windows.Visibility":
                    pi.SetValue(entity, System.Windows.Visibility.Collapsed, null);
                    break;
#endif
                case "System.String":
                    pi.SetValue(entity, "", null);
                    break;
                // Any type not listed throws, so callers must limit this to the types above.
                default:
                    throw new Exception("类型不存在");
            }
        }



        /// <summary>
        /// Splits the list into consecutive chunks of takecount items, the last possibly shorter;
        /// seven items by three give 3, 3 and 1. An empty list returns no chunks. A takecount of
        /// zero or less never advances i and loops forever.
        /// </summary>
        public static List<List<T>> SplitList<T>(IList<T> lst, int takecount)

        {

            var result = new List<List<T>>();

            for (int i = 0; i < lst.Count; i += takecount)

            {

                // Skip rescans from the start on each pass, so the total cost grows quadratically
                // with the list length.
                var list1 = lst.Skip(i).Take(takecount).ToList();

                result.Add(list1);

            }

            return result;

        }

    }

}
