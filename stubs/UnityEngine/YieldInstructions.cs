// Stand-in for UnityEngine.YieldInstruction, Coroutine, WaitForSeconds and WaitForEndOfFrame (Unity engine is not part
// of this project): the values a coroutine yields; the engine loop (Engine.cs) resumes the coroutine when they are due.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A running coroutine: its owner, the enumerator and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int readyFrame;
        internal float resumeAt = -1f;
        internal object waitFor;
        internal bool atEndOfFrame;
        internal int endFrame;

        internal Coroutine() { }
    }
}
