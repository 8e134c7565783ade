// Part of the Stimulsoft Reports stand-in: writes and reads a report (template pages, rendered pages and
// bookmarks) as XML. Each component is an element named after its type; its simple properties are
// attributes and its style objects (border, brush, format, script) are child elements.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Report.Components;

namespace Stimulsoft.Report.Engine
{
    internal static class StiDocumentSerializer
    {
        private const string RootName = "StiReportDocument";
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static byte[] Write(StiReport report)
        {
            using (var stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true }))
                {
                    writer.WriteStartElement(RootName);
                    if (report.ReportName != null) writer.WriteAttributeString("ReportName", report.ReportName);
                    writer.WriteAttributeString("ReportUnit", report.ReportUnit.ToString());
                    WritePages(writer, "Pages", report.Pages);
                    WritePages(writer, "RenderedPages", report.RenderedPages);
                    WriteBookmark(writer, report.Bookmark);
                    writer.WriteEndElement();
                }
                return stream.ToArray();
            }
        }

        public static StiReport Read(byte[] bytes)
        {
            var document = new XmlDocument { XmlResolver = null };
            using (var stream = new MemoryStream(bytes))
                document.Load(stream);
            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != RootName)
                throw new InvalidDataException("Not a report document written by this stand-in.");
            var report = new StiReport();
            report.Pages.Clear();
            if (root.HasAttribute("ReportName")) report.ReportName = root.GetAttribute("ReportName");
            report.ReportUnit = (StiReportUnitType)Enum.Parse(typeof(StiReportUnitType), root.GetAttribute("ReportUnit"));
            ReadPages(root["Pages"], report.Pages);
            ReadPages(root["RenderedPages"], report.RenderedPages);
            XmlElement bookmark = root["Bookmark"];
            if (bookmark != null) report.Bookmark = ReadBookmark(bookmark);
            return report;
        }

        private static void WritePages(XmlWriter writer, string name, StiPagesCollection pages)
        {
            writer.WriteStartElement(name);
            foreach (StiPage page in pages) WriteObject(writer, page);
            writer.WriteEndElement();
        }

        private static void ReadPages(XmlElement element, StiPagesCollection pages)
        {
            if (element == null) return;
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
                pages.Add((StiPage)ReadObject(child));
        }

        private static void WriteBookmark(XmlWriter writer, StiBookmark bookmark)
        {
            if (bookmark == null) return;
            writer.WriteStartElement("Bookmark");
            writer.WriteAttributeString("Text", bookmark.Text ?? string.Empty);
            foreach (StiBookmark child in bookmark.Bookmarks) WriteBookmark(writer, child);
            writer.WriteEndElement();
        }

        private static StiBookmark ReadBookmark(XmlElement element)
        {
            var bookmark = new StiBookmark(element.GetAttribute("Text"));
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
                bookmark.Bookmarks.Add(ReadBookmark(child));
            return bookmark;
        }

        // Writes an object as an element named after its type: simple properties as attributes, other
        // settable properties as <Property Name="..."> children, and a container's components after them.
        private static void WriteObject(XmlWriter writer, object value)
        {
            writer.WriteStartElement(value.GetType().Name);
            List<PropertyInfo> properties = Properties(value.GetType());
            foreach (PropertyInfo property in properties)
            {
                object propertyValue = property.GetValue(value, null);
                string text;
                if (propertyValue != null && TryFormat(propertyValue, out text))
                    writer.WriteAttributeString(property.Name, text);
            }
            foreach (PropertyInfo property in properties)
            {
                object propertyValue = property.GetValue(value, null);
                string text;
                if (propertyValue == null || TryFormat(propertyValue, out text)) continue;
                writer.WriteStartElement("Property");
                writer.WriteAttributeString("Name", property.Name);
                WriteObject(writer, propertyValue);
                writer.WriteEndElement();
            }
            var container = value as StiContainer;
            if (container != null)
            {
                foreach (StiComponent component in container.Components) WriteObject(writer, component);
            }
            writer.WriteEndElement();
        }

        private static object ReadObject(XmlElement element)
        {
            Type type = FindType(element.Name);
            object value = type.GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(type)
                : FormatterServices.GetUninitializedObject(type);
            Dictionary<string, PropertyInfo> properties = Properties(type).ToDictionary(p => p.Name);
            foreach (XmlAttribute attribute in element.Attributes)
            {
                PropertyInfo property;
                if (properties.TryGetValue(attribute.Name, out property))
                    property.SetValue(value, Parse(property.PropertyType, attribute.Value), null);
            }
            var container = value as StiContainer;
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
            {
                if (child.Name == "Property")
                {
                    PropertyInfo property;
                    XmlElement inner = child.ChildNodes.OfType<XmlElement>().FirstOrDefault();
                    if (inner != null && properties.TryGetValue(child.GetAttribute("Name"), out property))
                        property.SetValue(value, ReadObject(inner), null);
                }
                else if (container != null)
                {
                    container.Components.Add((StiComponent)ReadObject(child));
                }
            }
            return value;
        }

        private static List<PropertyInfo> Properties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                .ToList();
        }

        private static Type FindType(string name)
        {
            foreach (Assembly assembly in new[] { typeof(StiReport).Assembly, typeof(RectangleD).Assembly })
            {
                Type type = assembly.GetTypes().FirstOrDefault(t => t.Name == name && !t.IsAbstract);
                if (type != null) return type;
            }
            throw new InvalidDataException("Unknown report element " + name + ".");
        }

        private static bool TryFormat(object value, out string text)
        {
            text = null;
            if (value is string s) text = s;
            else if (value is Enum || value.GetType().IsPrimitive || value is decimal) text = Convert.ToString(value, Invariant);
            else if (value is RectangleD r) text = Join(r.X, r.Y, r.Width, r.Height);
            else if (value is StiMargins m) text = Join(m.Left, m.Right, m.Top, m.Bottom);
            else if (value is Color c) text = c.ToArgb().ToString(Invariant);
            else if (value is Font f) text = f.FontFamily.Name + "|" + f.Size.ToString("R", Invariant) + "|" + f.Style;
            return text != null;
        }

        private static object Parse(Type type, string text)
        {
            if (type == typeof(string) || type == typeof(object)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(RectangleD)) { double[] d = Split(text); return new RectangleD(d[0], d[1], d[2], d[3]); }
            if (type == typeof(StiMargins)) { double[] d = Split(text); return new StiMargins(d[0], d[1], d[2], d[3]); }
            if (type == typeof(Color)) return Color.FromArgb(int.Parse(text, Invariant));
            if (type == typeof(Font))
            {
                string[] parts = text.Split('|');
                return new Font(parts[0], float.Parse(parts[1], Invariant), (FontStyle)Enum.Parse(typeof(FontStyle), parts[2]));
            }
            return Convert.ChangeType(text, type, Invariant);
        }

        private static string Join(params double[] values)
        {
            return string.Join(",", values.Select(v => v.ToString("R", Invariant)));
        }

        private static double[] Split(string text)
        {
            return text.Split(',').Select(v => double.Parse(v, Invariant)).ToArray();
        }
    }
}
