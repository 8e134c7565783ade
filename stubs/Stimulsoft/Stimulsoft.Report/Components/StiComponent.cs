// Stand-in for the report components of Stimulsoft Reports (Stimulsoft.Report.Components: StiComponent,
// StiContainer, the component collection, StiMargins and the component enums). A component keeps its
// place, its flags and its children; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Report.Events;

namespace Stimulsoft.Report.Components
{
    /// <summary>On which pages a component prints.</summary>
    public enum StiPrintOnType
    {
        AllPages,
        ExceptLastPage,
        OnlyLastPage,
    }

    public enum StiTextQuality
    {
        Standard,
        Wysiwyg,
    }

    public enum StiPageOrientation
    {
        Portrait,
        Landscape,
    }

    /// <summary>Margins in report units.</summary>
    public struct StiMargins
    {
        public StiMargins(double left, double right, double top, double bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Right { get; set; }
        public double Top { get; set; }
        public double Bottom { get; set; }
    }

    public abstract class StiComponent : ICloneable
    {
        private RectangleD clientRectangle;

        public string Name { get; set; }

        /// <summary>The place of the component inside its parent, in report units.</summary>
        public RectangleD ClientRectangle
        {
            get { return clientRectangle; }
            set { clientRectangle = value; }
        }

        public virtual double Left
        {
            get { return clientRectangle.X; }
            set { clientRectangle.X = value; }
        }

        public virtual double Top
        {
            get { return clientRectangle.Y; }
            set { clientRectangle.Y = value; }
        }

        public virtual double Width
        {
            get { return clientRectangle.Width; }
            set { clientRectangle.Width = value; }
        }

        public virtual double Height
        {
            get { return clientRectangle.Height; }
            set { clientRectangle.Height = value; }
        }

        public bool CanGrow { get; set; }
        public bool GrowToHeight { get; set; }
        public StiPrintOnType PrintOn { get; set; }

        /// <summary>Script the report runs before the component prints.</summary>
        public StiBeforePrintEvent BeforePrintEvent { get; set; }

        /// <summary>The bookmark a rendered component or page stands under.</summary>
        public object BookmarkValue { get; set; }

        /// <summary>The container that holds the component, if any.</summary>
        public StiContainer Parent { get; internal set; }

        /// <summary>A copy of the component; a container's copy holds copies of its children.</summary>
        public virtual object Clone()
        {
            var copy = (StiComponent)MemberwiseClone();
            copy.Parent = null;
            return copy;
        }
    }

    public abstract class StiContainer : StiComponent
    {
        protected StiContainer()
        {
            Components = new StiComponentsCollection(this);
        }

        public StiComponentsCollection Components { get; private set; }

        public override object Clone()
        {
            var copy = (StiContainer)base.Clone();
            copy.Components = new StiComponentsCollection(copy);
            foreach (StiComponent component in Components)
                copy.Components.Add((StiComponent)component.Clone());
            return copy;
        }
    }

    /// <summary>The children of a container; adding sets their Parent.</summary>
    public class StiComponentsCollection : Collection<StiComponent>
    {
        private readonly StiContainer owner;

        public StiComponentsCollection(StiContainer owner)
        {
            this.owner = owner;
        }

        public void AddRange(IEnumerable<StiComponent> components)
        {
            foreach (StiComponent component in new List<StiComponent>(components))
                Add(component);
        }

        protected override void InsertItem(int index, StiComponent item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            item.Parent = owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, StiComponent item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            this[index].Parent = null;
            item.Parent = owner;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (StiComponent component in this) component.Parent = null;
            base.ClearItems();
        }
    }
}
