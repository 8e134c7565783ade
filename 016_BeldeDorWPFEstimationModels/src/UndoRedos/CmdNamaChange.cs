using System;
using BeldeDor.WPF.ZaoJia.Common;
using System.Windows;
using System.Runtime.Serialization;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Common.DataServices;
namespace BeldeDor.WPF.Estimation.Models.UndoRedos
{
    /// <summary>
    /// One undo-stack entry: the command, its display name and change text, and the local time it
    /// was created.
    /// </summary>
    [Serializable]
    public class CmdNamaChange : ModelBase
    {
        public UndoRedoICommand Command; public string change; string _back;
        public string back { get { return _back; } set { _back = value; OnPropertyChanged("back"); } }
        public string name { get; set; } public DateTime Timestamp;
        public CmdNamaChange(UndoRedoICommand _ur, string _name, string _change)
        {
            back = "White"; Command = _ur; name = _name; change = _change; Timestamp = DateTime.Now;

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
