using System.Collections.Generic;

namespace Client.Data
{
    /// <summary>
    /// The carnival event's progress. The server keeps each carnival task's state in
    /// Player.Event.Carnivals (task id to a CarnivalFinishType number); a task it does not list has
    /// not been finished.
    /// </summary>
    public class UiCarnivalData
    {
        public void Init()
        {
        }

        CarnivalFinishType State(int taskId)
        {
            Dictionary<int, int> states = Singleton<UserData>.me.player.Event.Carnivals;
            int state;
            if (states != null && states.TryGetValue(taskId, out state))
            {
                return (CarnivalFinishType)state;
            }
            return CarnivalFinishType.NotFinish;
        }

        /// <summary>
        /// { tasks done, tasks in all, tasks whose reward can be taken now }.
        /// </summary>
        public int[] GetFinalProgressAndNum()
        {
            CarnivalData[] tasks = Singleton<Table<CarnivalData>>.me.datas;
            int done = 0;
            int canTake = 0;
            for (int i = 0; i < tasks.Length; i++)
            {
                CarnivalFinishType state = State(tasks[i].Id);
                if (state == CarnivalFinishType.HadFinish)
                {
                    done++;
                }
                else if (state == CarnivalFinishType.CanFinish)
                {
                    canTake++;
                }
            }
            return new int[] { done, tasks.Length, canTake };
        }

        /// <summary>
        /// True while some task's reward can be taken.
        /// </summary>
        public bool CheckRedPointForMain()
        {
            return GetFinalProgressAndNum()[2] > 0;
        }
    }
}
