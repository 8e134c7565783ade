// Stand-in for ComponentOne's event arguments (C1.WPF): the source of an event, a cancelable one, and a
// property's old and new value.
using System;

namespace C1.WPF
{
    public class SourcedEventArgs : EventArgs
    {
        public SourcedEventArgs(object source) { Source = source; }

        public object Source { get; }
    }

    public class CancelSourceEventArgs : SourcedEventArgs
    {
        public CancelSourceEventArgs(object source) : base(source) { }

        public bool Cancel { get; set; }
    }

    public class PropertyChangedEventArgs<T> : EventArgs
    {
        public PropertyChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }
        public T NewValue { get; }
    }
}
