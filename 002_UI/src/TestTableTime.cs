/*
 * Provides on-screen debug buttons to load the buff table, time row lookups, and run and then
 * inspect the scene config deserialization. Each TableTime call brackets 1000 GetById calls with
 * ComputeTimeCtrl Start and Stop.
 */
using UnityEngine;


public class TestTableTime : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    void OnGUI()
    {
        // The buttons are stacked 50 pixels apart at x = 10, starting at y = 100.
        if(GUI.Button(new Rect(10,100,150,30),"LoadTable"))
        {
            LoadTable();
        }

        if (GUI.Button(new Rect(10, 150, 150, 30), "TestTime"))
        {
            TestTime();
        }

        if(GUI.Button(new Rect(10,200,150,30),"DeSerialize"))
        {
            DeSerialize();
        }

        // Logs the scene config table's count and array length, for checking the result after
        // DeSerialize has run.
        if(GUI.Button(new Rect(10,250,150,30),"LastDeSerialize"))
        {
            Debug.Log("count:" + Table<SceneConfigData>.me.count);
            Debug.Log("datas.Length:" + Table<SceneConfigData>.me.datas.Length);
        }
    }

    void LoadTable()
    {
        // Loads Csv/Buff only once; the lookups in TestTime assume this button has been pressed
        // first.
        if (!Table<BuffTableData>.me.hasLoaded)
        {
            Table<BuffTableData>.me.LoadDirectly("Csv/Buff", false);
        }

        BuffTableData destData = Table<BuffTableData>.me.GetById(10473001);
        BattleInterface.BuffData buffData = DataConvert1.GetBuffData(10473001);

        int iIndex = 0;
    }

    void TestTime()
    {
        Singleton<ComputeTimeCtrl>.me.Start("listData");
        BuffTableData[] tableDatasAll = Table<BuffTableData>.me.datas;
        Singleton<ComputeTimeCtrl>.me.Stop();

        Debug.Log("listData:" + tableDatasAll.Length);

        // Id 101 is timed both first and last, with the other ids in between.
        TableTime(101);

        TableTime(102);
        
        TableTime(103240111);

        TableTime(39994001);

        TableTime(101);
    }

    void TableTime(int iID)
    {
        Singleton<ComputeTimeCtrl>.me.Start("TableTime(" + iID + ")");
        for (int i=0;i<1000;i++)
        {
            BuffTableData bttmp = Table<BuffTableData>.me.GetById(iID);
            if(bttmp != null)
            {
            }
        }
        Singleton<ComputeTimeCtrl>.me.Stop();
    }

    void DeSerialize()
    {
        // DeSerializeNow runs as a coroutine on this MonoBehaviour, so it stops if this object is
        // disabled or destroyed.
        StartCoroutine(Table<SceneConfigData>.me.DeSerializeNow("SceneConfig"));
    }
}
