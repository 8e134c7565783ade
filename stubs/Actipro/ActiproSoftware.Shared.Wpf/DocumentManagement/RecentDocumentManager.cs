// Stand-in for ActiproSoftware.Windows.DocumentManagement (Actipro Shared for WPF): the recent documents
// list that the ribbon's application menu shows. It keeps the references and writes them out as XML.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Media;
using System.Xml;

namespace ActiproSoftware.Windows.DocumentManagement
{
    /// <summary>A document that the recent documents list points at.</summary>
    public interface IDocumentReference
    {
        Uri Location { get; }
        string Name { get; }
        string Description { get; }
        bool IsPinnedRecentDocument { get; }
        DateTime LastOpenedDateTime { get; }
    }

    public class DocumentReference : IDocumentReference
    {
        public DocumentReference(Uri location)
        {
            Location = location ?? throw new ArgumentNullException(nameof(location));
        }

        public Uri Location { get; }

        /// <summary>The file name part of the location.</summary>
        public string Name
        {
            get { return Path.GetFileName(Location.IsAbsoluteUri ? Location.LocalPath : Location.OriginalString); }
        }

        public string Description { get; set; }

        public bool IsPinnedRecentDocument { get; set; }

        public DateTime LastOpenedDateTime { get; set; }

        // Held as object, so that the class loads where WPF's assemblies are absent (the tests under Mono).
        private object imageSourceLarge;

        public ImageSource ImageSourceLarge { get { return (ImageSource)imageSourceLarge; } set { imageSourceLarge = value; } }
    }

    /// <summary>The references of a manager; between BeginUpdate and EndUpdate changes are told once, at the end.</summary>
    public class DocumentReferenceCollection : ObservableCollection<IDocumentReference>
    {
        private int updateLevel;
        private bool changedDuringUpdate;

        private bool IsUpdating { get { return updateLevel > 0; } }

        public void BeginUpdate()
        {
            updateLevel++;
        }

        public void EndUpdate()
        {
            if (updateLevel == 0) return;
            updateLevel--;
            if (updateLevel == 0 && changedDuringUpdate)
            {
                changedDuringUpdate = false;
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (IsUpdating) { changedDuringUpdate = true; return; }
            base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (IsUpdating) { changedDuringUpdate = true; return; }
            base.OnPropertyChanged(e);
        }
    }

    public class RecentDocumentManager
    {
        public RecentDocumentManager()
        {
            Documents = new DocumentReferenceCollection();
        }

        public DocumentReferenceCollection Documents { get; }

        /// <summary>
        /// Writes the references as XML, one Document element each, in list order, with the FilePath,
        /// IsPinned, Description and LastOpened attributes.
        /// </summary>
        public string Serialize()
        {
            var text = new StringBuilder();
            var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(text, settings))
            {
                writer.WriteStartElement("RecentDocuments");
                foreach (IDocumentReference document in Documents)
                {
                    writer.WriteStartElement("Document");
                    writer.WriteAttributeString("FilePath", document.Location.OriginalString);
                    writer.WriteAttributeString("IsPinned", XmlConvert.ToString(document.IsPinnedRecentDocument));
                    if (document.Description != null)
                        writer.WriteAttributeString("Description", document.Description);
                    writer.WriteAttributeString("LastOpened", XmlConvert.ToString(document.LastOpenedDateTime, XmlDateTimeSerializationMode.RoundtripKind));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            return text.ToString();
        }
    }
}
