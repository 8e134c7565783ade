// Stand-in for Stimulsoft.Report.Events.StiBeforePrintEvent (Stimulsoft Reports): the script a component
// runs before it prints. The stand-in keeps the script; it has no script engine.
namespace Stimulsoft.Report.Events
{
    public class StiBeforePrintEvent
    {
        public StiBeforePrintEvent() : this(string.Empty) { }

        public StiBeforePrintEvent(string script)
        {
            Script = script;
        }

        public string Script { get; set; }
    }
}
