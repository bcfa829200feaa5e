// Stands in for UnityEngine.Event and EventType: the IMGUI event being handled. OnGUI runs once a frame here, as
// the repaint pass, so Event.current is always there and is a Repaint event.
namespace UnityEngine
{
    public sealed class Event
    {
        private static readonly Event s_Current = new Event();

        public static Event current { get { return s_Current; } }

        public EventType type { get; set; } = EventType.Repaint;
    }

    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseMove = 2,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        ScrollWheel = 6,
        Repaint = 7,
        Layout = 8,
        // Unity 4's lower-case name, still used by the code.
        repaint = 7
    }
}
