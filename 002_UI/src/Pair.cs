/// <summary>
/// Mutable holder for two values of independent types, read and written through first and second.
/// </summary>
public class Pair<TKey, TValue>
{
    private TKey k;
    private TValue v;

    public Pair(TKey key, TValue value)
    {
        k = key;
        v = value;
    }

    public TKey first
    {
        get { return k; }
        set { k = value; }
    }

    public TValue second
    {
        get { return v; }
        set { v = value; }
    }
}
