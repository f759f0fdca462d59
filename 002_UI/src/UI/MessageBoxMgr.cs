namespace UI
{
    /// <summary>
    /// The prompt dialogs' message boxes. ShowMessageBoxEvent is the form of the call that puts a
    /// prompt up: its text and the error it reports (as the prompts' SetPromopt calls take them).
    /// </summary>
    public class MessageBoxMgr
    {
        public delegate void ShowMessageBoxEvent(string prompt, ErrorID id);
    }
}
