// Stand-in for ActiproSoftware.Windows.Controls.Docking.Serialization.DockSiteLayoutSerializer (Actipro
// Docking for WPF): saves and loads the layout of a dock site. The layout here is the state and the open
// flag of each named docking window, written as XML.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;

namespace ActiproSoftware.Windows.Controls.Docking.Serialization
{
    public class DockSiteLayoutSerializer
    {
        /// <summary>
        /// Writes only the state and open flag of named windows; Actipro's serializer also saves
        /// sizes, positions and how windows are grouped.
        /// </summary>
        public void SaveToFile(string path, DockSite dockSite)
        {
            if (dockSite == null) throw new ArgumentNullException(nameof(dockSite));
            var settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                writer.WriteStartElement("DockSiteLayout");
                foreach (DockingWindow window in NamedWindows(dockSite))
                {
                    writer.WriteStartElement("Window");
                    writer.WriteAttributeString("Name", window.Name);
                    writer.WriteAttributeString("State", window.State.ToString());
                    writer.WriteAttributeString("IsOpen", XmlConvert.ToString(window.IsOpen));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>Gives each named window of the site the state saved for it; windows not in the file keep theirs.</summary>
        public void LoadFromFile(string path, DockSite dockSite)
        {
            if (dockSite == null) throw new ArgumentNullException(nameof(dockSite));
            var document = new XmlDocument { XmlResolver = null };
            document.Load(path);
            var windows = new Dictionary<string, DockingWindow>();
            foreach (DockingWindow window in NamedWindows(dockSite))
                windows[window.Name] = window;
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Window"))
            {
                DockingWindow window;
                if (!windows.TryGetValue(element.GetAttribute("Name"), out window)) continue;
                var state = (DockingWindowState)Enum.Parse(typeof(DockingWindowState), element.GetAttribute("State"));
                if (!XmlConvert.ToBoolean(element.GetAttribute("IsOpen")))
                    window.Close();
                else if (state == DockingWindowState.AutoHide)
                    window.AutoHide();
                else
                    window.Dock();
            }
        }

        private static IEnumerable<DockingWindow> NamedWindows(DependencyObject parent)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is DockingWindow window && !string.IsNullOrEmpty(window.Name))
                    yield return window;
                if (child is DependencyObject element)
                {
                    foreach (DockingWindow inner in NamedWindows(element))
                        yield return inner;
                }
            }
        }
    }
}
