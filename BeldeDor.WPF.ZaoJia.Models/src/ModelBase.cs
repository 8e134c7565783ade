using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>  属性变化的通知基类 </summary>
    [Serializable]
    public class ModelBase : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The event is not serialized, so listeners are dropped on save and must resubscribe after
        /// loading.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public ModelBase()
        {
            this._errors = new Dictionary<string, string>();
        }

        private Dictionary<string, string> _errors;

        #region IDataErrorInfo 成员
        /// <summary>
        /// Always null; errors are reported per property through the indexer.
        /// </summary>
        [Display(AutoGenerateField = false)]
        [Browsable(false)]
        public string Error
        {
            get { return null; }
        }

        [Display(AutoGenerateField = false)]
        [Browsable(false)]
        public virtual bool HasErrors
        {
            get { return (this._errors.Count > 0); }
        }

        // 某个属性有错误时调用。
        public string this[string columnName]
        {
            // Recreates the error map if it is null, since a deserialized object may not have run
            // the constructor; a property with no error gives an empty string, which WPF treats as
            // valid.
            get
            {
                if (this._errors == null)
                {
                    _errors = new Dictionary<string, string>();
                }
                if (!this._errors.ContainsKey(columnName))
                {
                    return string.Empty;
                }
                return this._errors[columnName];
            }
        }
        #endregion
        /// <summary>
        /// Keys are copied first because raising change events while enumerating the map being
        /// cleared is not allowed; each formerly invalid property is then notified so its error
        /// display clears.
        /// </summary>
        protected void ClearAllErrors()
        {
            List<string> list = new List<string>();
            foreach (KeyValuePair<string, string> pair in this._errors)
            {
                list.Add(pair.Key);
            }
            this._errors.Clear();
            foreach (string str in list)
            {
                this.OnPropertyChanged(str);
            }
        }
        /// <summary>
        /// Removes the message without raising a change, so the view keeps showing the error until
        /// the property next notifies.
        /// </summary>
        protected void ClearError(string propertyName)
        {
            this._errors.Remove(propertyName);
        }
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>The same, naming the property by an expression: OnPropertyChanged(() => Name).</summary>
        protected void OnPropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> property)
        {
            this.OnPropertyChanged(((System.Linq.Expressions.MemberExpression)property.Body).Member.Name);
        }
        /// <summary>
        /// Adding or replacing the message then notifying makes the binding re-read the indexer and
        /// show the error.
        /// </summary>
        public void SetError(string propertyName, string errorMessage)
        {
            this._errors[propertyName] = errorMessage;
            this.OnPropertyChanged(propertyName);
        }
    }
}
