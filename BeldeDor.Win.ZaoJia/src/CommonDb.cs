/*
 * Copies properties between objects by name through reflection, and deep-copies a list by a
 * serialize and read-back round trip. Compare<T> lets callers give equality as a delegate, for
 * LINQ calls such as Distinct that take an IEqualityComparer.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BeldeDor.Win.ZaoJiaDb.Models;
using C1.Win.C1FlexGrid;


#endregion

namespace BeldeDor.Win.ZaoJia
{
    public class CommonDb
    {
        #region 通用模块...

        /// <summary>
        /// Copies each property of s to the property of d named the same plus the suffix hz, only
        /// when the two types match exactly; Id and IsChecked are never set. With hz "_Old",
        /// s.Price goes to d.Price_Old. Properties without a match are left untouched.
        /// </summary>
        public static D MapperToModel<D, S>(D d, S s, string hz)
        {
            try
            {
                var sType = s.GetType();
                var dType = typeof(D);
                foreach (var propertyInfo in sType.GetProperties())
                {
                    foreach (var dPropertyInfo in dType.GetProperties())
                    {
                        if (dPropertyInfo.Name == propertyInfo.Name + hz && dPropertyInfo.PropertyType == propertyInfo.PropertyType && dPropertyInfo.Name != "IsChecked" && dPropertyInfo.Name != "Id")
                            dPropertyInfo.SetValue(d, propertyInfo.GetValue(s, null), null);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return d;
        }
        #endregion

        #region 深克隆 CloneDeap
        /// <summary>
        /// Returns null for null input, and also when the read-back object is not a List&lt;T&gt;.
        /// </summary>
        public static List<T> Clone<T>(object List)
        {
            if (List == null)
                return null;
            using (Stream objectStream = new MemoryStream())
            {
                var serializer = new System.Runtime.Serialization.DataContractSerializer(List.GetType());
                serializer.WriteObject(objectStream, List);
                // The stream is rewound so that ReadObject starts from the first written byte.
                objectStream.Seek(0, SeekOrigin.Begin);
                return serializer.ReadObject(objectStream) as List<T>;
            }
        }

        #endregion
    }

    public class Compare<T> : IEqualityComparer<T>
    {
        #region 去除重复
        // 委托指向的方法必须和，方法签名一致，如返回类型，参数类型
        private CompareDelegate<T> myDel = null;
        #region  方法、属性
        public Compare(CompareDelegate<T> d)
        {
            this.myDel = d; // 给委托方法指向的实现，具体比较业务，调用时确定；
        }
        /// <summary>
        /// 实现接口中判断是否相等的方法；
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(T x, T y)
        {
            // 当前方法的业务逻辑给委托中的方法实现；

            return (this.myDel != null) ? this.myDel(x, y) : false;
        }

        /// <summary>
        /// 实现接口中获取hashcode的方法；
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(T obj)
        {
            // Hash sets compare only items whose hashes match, so items the delegate calls equal
            // must also give the same ToString text.
            return obj.ToString().GetHashCode();
        }
        #endregion
        #endregion
    }
}
