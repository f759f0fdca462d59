using System.Collections.Generic;

namespace Client.Data
{
    /// <summary>
    /// The lines of the vigour tips box, as the tips screen last built them.
    /// </summary>
    public class UiTipsData : Singleton<UiTipsData>
    {
        public List<string> mStrList = new List<string>();

        public void Init()
        {
            mStrList.Clear();
        }
    }
}
