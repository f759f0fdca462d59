/*
 * Holds one lazily created instance with a shared AcquireDate and an event. Notify passes that
 * same object to every subscriber, so callers fill its fields before notifying. AcquireDate groups
 * ids, values and card flags in ten-slot arrays.
 */
using UnityEngine;

public class UiacquireData
{
    public delegate void subEventHandler(AcquireDate a);
    public event subEventHandler subevent;
    public AcquireDate a = new AcquireDate();

    private static UiacquireData ins;

    public static UiacquireData Ins()
    {
        if (ins == null)
        {
            ins = new UiacquireData();
        }

        return ins;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void Notify()
    {
        // Checking for null skips invocation when there are no subscribers.
        if (this.subevent != null)
        {
            subevent(a);
        }
    }
}
public class AcquireDate
{
    public string id;
    public string value;
    public string buttonname;
    public string clickbuttonname;
    public string[] ids = new string[10];
    public string[] values = new string[10];
    public bool[] isCardS = new bool[10];
    public int i;
    public string SelectButton;
    public bool IsCard = false;
}
