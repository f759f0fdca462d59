/*
 * Holds activity-screen state: three int index fields and two five-entry arrays of localized tip
 * strings. The arrays stay null until DataInit fills them from StringManager. Init does nothing,
 * so DataInit must run before either array is read.
 */
namespace Client.Data
{
    public class UiActivityData
    {
        public int mFirstIndex;
        public int mSecondIndex;
        public int mTipShowIndex;

        public string[] mTipIntroduce;
        public string[] mTipOpenTime;

        public void Init()
        {
        }

        public void DataInit()
        {
            // Strings are looked up when DataInit is called, and each call replaces both arrays
            // with a fresh lookup.
            mTipIntroduce = new string[]
            {
                Singleton<StringManager>.me.GetById(StringIndex.Name356),
                Singleton<StringManager>.me.GetById(StringIndex.Name357),
                Singleton<StringManager>.me.GetById(StringIndex.Name358),
                Singleton<StringManager>.me.GetById(StringIndex.Name359),
                Singleton<StringManager>.me.GetById(StringIndex.Name360),
            };
            mTipOpenTime = new string[] { 
                Singleton<StringManager>.me.GetById(StringIndex.Name361),
                Singleton<StringManager>.me.GetById(StringIndex.Name362),
                Singleton<StringManager>.me.GetById(StringIndex.Name363),
                Singleton<StringManager>.me.GetById(StringIndex.Name364),
                Singleton<StringManager>.me.GetById(StringIndex.Name365)
         };
        }
    }
}
