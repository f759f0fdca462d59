// Stand-in for UnityEngine.Event (Unity engine is not part of this project): Unity hands the GUI event being processed
// to OnGUI code through Event.current. There is no immediate-mode GUI pass and no keyboard here (see GUI.cs and
// Input.cs), so no event is ever being processed and Event.current is null.
namespace UnityEngine
{
    public class Event
    {
        public KeyCode keyCode { get; set; }

        public static Event current
        {
            get { return null; }
        }
    }
}
