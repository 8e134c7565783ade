/*
 * Keeps an Actipro RecentDocumentManager in step with RecentDocument.xml in the folder given by
 * DirHelper.GongYongDir. Each public change method wraps its edit of the Documents collection in
 * BeginUpdate/EndUpdate. The edit itself goes through the two private helpers.
 * SaveRecentDocumentManager then writes the result both to that file and, as a second list, to
 * zaojia_recent.xml. Loading rebuilds the collection from the file in order. Adding saves first
 * and then reloads, so after an add the collection comes from what was just written.
 */
using System;
using System.Linq;
using System.Windows.Media.Imaging;
using ActiproSoftware.Windows.DocumentManagement;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.IO;
using BeldeDor.WPF.ZaoJia.Models;
 
namespace BeldeDor.WPF.ZaoJia
{
    public static class DocumentReferenceGenerator
    {
   
        /// <summary>
        /// If the file is missing, the manager is left as it is. Any failure is caught and only
        /// logged, such as malformed XML, or a node without a FilePath or IsPinned attribute, or a
        /// bad Uri.
        /// </summary>
        public static void BindRecentDocumentManager(RecentDocumentManager manager)
        {
            try
            {
                String StrFilePath = Path.Combine(DirHelper.GongYongDir, "RecentDocument.xml");
                if (!File.Exists(StrFilePath))
                    return;
                XmlDocument xmlDoc = new XmlDocument();
                // A null resolver stops the loader from fetching external DTDs or entities that
                // the file refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(StrFilePath);
                manager.Documents.BeginUpdate();
                manager.Documents.Clear();
                // Each entry is appended (is2End true), so file order is kept. The helper dates
                // entry n as today minus n days: for example, the third node gets Now.AddDays(-2).
                foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
                {
                    Uri StrFileName = new Uri(node.Attributes.GetNamedItem("FilePath").Value);
                    Boolean IsPinned = Convert.ToBoolean(node.Attributes.GetNamedItem("IsPinned").Value);
                    AddOneReferenceToRecentDocumentManager(manager, StrFileName, IsPinned, true);
                }
                manager.Documents.EndUpdate();
            }
            catch (Exception e)
            {
                GlobalZaoJia.WriteLog("读取最近文档失败:" + e.Message);
            }
        }        
  
        /// <summary>
        /// Inserts at the front, saves, then reloads from the saved file. The reload rebuilds every
        /// entry and reassigns its date by its new position.
        /// </summary>
        public static void AddOneRecentDocumentManager(RecentDocumentManager manager, Uri StrFilePath, Boolean isPinned)
        {
            manager.Documents.BeginUpdate();
            AddOneReferenceToRecentDocumentManager(manager, StrFilePath, isPinned, false);
            SaveRecentDocumentManager(manager);
            manager.Documents.EndUpdate();
            BindRecentDocumentManager(manager);
        }
     
   
        public static void ClearRecentDocumentManager(RecentDocumentManager manager)
        {
            manager.Documents.BeginUpdate();
            manager.Documents.Clear();
            SaveRecentDocumentManager(manager);
            manager.Documents.EndUpdate();
        }
     
        public static void DelOneRecentDocumentManager(RecentDocumentManager manager, Uri StrFilePath)
        {
            manager.Documents.BeginUpdate();
            DelOneReferenceFromRecentDocumentManager(manager, StrFilePath);
            SaveRecentDocumentManager(manager);
            manager.Documents.EndUpdate();
        }
        /// <summary>
        /// Builds one reference. Any existing entry for the same Uri is removed first, so re-adding
        /// a document moves it instead of duplicating it. The date is computed before that removal,
        /// from the current count.
        /// </summary>
        static void AddOneReferenceToRecentDocumentManager(RecentDocumentManager manager, Uri StrFilePath, Boolean isPinned,Boolean is2End)
        {
            DocumentReference a1 = new DocumentReference(StrFilePath);
            a1.LastOpenedDateTime = DateTime.Now.AddDays(-1 * manager.Documents.Count);
            a1.IsPinnedRecentDocument = isPinned;
            // The extension loses its leading dot, so ".abc" becomes "abc". A path without an
            // extension keeps what GetExtension returned.
            String FileExt = Path.GetExtension(StrFilePath.LocalPath);
            if (!string.IsNullOrEmpty(FileExt))
            {
                FileExt = FileExt.Substring(1);
            }
            // The description shows the containing folder, not the file name.
            a1.Description = Path.GetDirectoryName(StrFilePath.LocalPath);
            // The match ignores case under the current culture. Extensions matching neither
            // setting get no large image.
            if (String.Equals(FileExt, GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt, StringComparison.CurrentCultureIgnoreCase))
            {
                a1.ImageSourceLarge = new BitmapImage(new Uri("Resource/gf063216.ico", UriKind.Relative));
            }
            else if (String.Equals(FileExt, GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt, StringComparison.CurrentCultureIgnoreCase))
            {
                a1.ImageSourceLarge = new BitmapImage(new Uri("Resource/xm.ico", UriKind.Relative));
            }
            DelOneReferenceFromRecentDocumentManager(manager, StrFilePath);
            // At exactly 20 entries, the last one (index 19) is dropped before the new one is
            // added, which holds the list at 20.
            if (manager.Documents.Count == 20)
            {
                manager.Documents.RemoveAt(19);
            }
            if (is2End)
                manager.Documents.Add(a1);
            else manager.Documents.Insert(0, a1);
        }     
        static void DelOneReferenceFromRecentDocumentManager(RecentDocumentManager manager, Uri StrFilePath)
        {
            // The query is deferred and enumerates Documents while the loop runs. The break right
            // after Remove stops that enumeration over a collection that has just changed. Only
            // the first entry whose Location equals the Uri is removed.
            foreach (DocumentReference reference in from document in manager.Documents.Cast<DocumentReference>()
                                                    where document.Location == StrFilePath
                                                    select document)
            {
                manager.Documents.Remove(reference);
                break;
            }
        }
        /// <summary>
        /// Writes the serialized manager to RecentDocument.xml, then mirrors each entry into
        /// zaojia_recent.xml as a RecentFile element. Dates are written as text in the current
        /// culture's format, and pinned flags as True or False.
        /// </summary>
        static void SaveRecentDocumentManager(RecentDocumentManager manager)
        {
            String StrFilePath = Path.Combine(DirHelper.GongYongDir, "RecentDocument.xml");
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(manager.Serialize());
            xmlDoc.Save(StrFilePath);
            // The start page (GuideWindowView) reads the same list from zaojia_recent.xml.
            XmlHelper xmlHelper = new XmlHelper(Path.Combine(DirHelper.GongYongDir, "zaojia_recent.xml"), true);
            xmlHelper.CreateItemsFromList(xmlHelper.CreateElementRoot("RecentFiles"), "RecentFile", manager.Documents.Select(d => new Views.RecentFile { Location = d.Location.LocalPath, Name = d.Name, Description = d.Description,
                LastOpenedDateTime = d.LastOpenedDateTime.ToString(), IsPinnedRecentDocument = d.IsPinnedRecentDocument.ToString() }).ToList());
            xmlHelper.save();
        }
    }
}
