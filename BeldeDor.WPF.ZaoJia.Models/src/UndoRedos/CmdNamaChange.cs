using System;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif
#if WPF
using System.Windows;
using System.Windows.Controls;
#endif
using System.Runtime.Serialization;
#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.UndoRedos
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.UndoRedos
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.UndoRedos
#else
namespace BeldeDor.WPF.ZaoJia.Models.UndoRedos
#endif
{
    /// <summary>
    /// One undo-stack entry: the command, its display name and change text, and the local time it
    /// was created.
    /// </summary>
    [Serializable]
    public class CmdNamaChange : ModelBase
    {
        public UndoRedoICommand ur; public string change; string _back;
        public string back { get { return _back; } set { _back = value; OnPropertyChanged("back"); } }
        public string name { get; set; } public DateTime dt;
        public CmdNamaChange(UndoRedoICommand _ur, string _name, string _change)
        {
            back = "White"; ur = _ur; name = _name; change = _change; dt = DateTime.Now;

        }
        /// <summary>
        /// Any background saved with the entry is dropped on load, so every restored entry starts
        /// as White.
        /// </summary>
        [OnDeserialized]
        void SetBlack(StreamingContext sc)
        {
            back = "White";
        }
        public override string ToString()
        {
            return " " + name;
        }
    }
}
