// Stand-in for Caliburn.Micro's WPF Message.Attach (Caliburn.Micro.Platform): an attached property naming a
// method of the element's DataContext that a button's or menu item's Click (or the event named as
// "[Event Name] = [Action Method]") calls. Only methods without arguments are called.
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]
[assembly: XmlnsPrefix("http://www.caliburnproject.org", "cal")]

namespace Caliburn.Micro
{
    public static class Message
    {
        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached(
            "Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttachChanged));

        private static readonly Regex Long = new Regex(@"^\s*\[\s*Event\s+(\w+)\s*\]\s*=\s*\[\s*Action\s+(\w+)\s*(\(\s*\))?\s*\]\s*$");
        private static readonly Regex Short = new Regex(@"^\s*(\w+)\s*(\(\s*\))?\s*$");

        public static string GetAttach(DependencyObject d) => (string)d.GetValue(AttachProperty);

        public static void SetAttach(DependencyObject d, string value) => d.SetValue(AttachProperty, value);

        private static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            string text = e.NewValue as string;
            if (element == null || string.IsNullOrEmpty(text)) return;
            string eventName, method;
            Match m = Long.Match(text);
            if (m.Success)
            {
                eventName = m.Groups[1].Value;
                method = m.Groups[2].Value;
            }
            else
            {
                m = Short.Match(text);
                if (!m.Success) throw new FormatException("Message.Attach: cannot read \"" + text + "\".");
                eventName = element is ButtonBase || element is MenuItem ? "Click" : "Loaded";
                method = m.Groups[1].Value;
            }
            EventInfo ev = element.GetType().GetEvent(eventName)
                ?? throw new ArgumentException("Message.Attach: " + element.GetType().Name + " has no event " + eventName + ".");
            var handler = new Handler(element, method);
            ev.AddEventHandler(element, Delegate.CreateDelegate(ev.EventHandlerType, handler,
                typeof(Handler).GetMethod(nameof(Handler.Invoke))));
        }

        /// <summary>Calls the named method of the element's DataContext when the event fires.</summary>
        private sealed class Handler
        {
            private readonly FrameworkElement _element;
            private readonly string _method;

            public Handler(FrameworkElement element, string method)
            {
                _element = element;
                _method = method;
            }

            public void Invoke(object sender, EventArgs e)
            {
                object target = _element.DataContext;
                // Only a public parameterless method of the element's own DataContext is called,
                // and a missing DataContext or method does nothing in this stub, unlike
                // Caliburn.Micro, which searches parent elements and throws when no target is
                // found.
                MethodInfo mi = target?.GetType().GetMethod(_method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                mi?.Invoke(target, null);
            }
        }
    }
}
