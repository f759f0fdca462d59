/*
 * Plain data holders: a carnival row with its finish type, and two progress indices.
 */
using Net;
using Net.Data;

namespace Client.Data
{
    public class CarnivalTaskItem
    {
        public CarnivalData data;
        public CarnivalFinishType finishType;
    }

    public class CarnivalFinishProgress
    {
        public int FirstIndex;
        public int SecondIndex;
    }
}
