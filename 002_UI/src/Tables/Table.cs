using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// One data table: the rows of T read from the table's CSV (see TableCsv for the format). Each
/// row type has one instance, Table&lt;T&gt;.me (also reached as Singleton&lt;Table&lt;T&gt;&gt;.me). Rows are
/// found by their Id column, or by any column's value. DeSerializeNow reads the table the way
/// TableManager is set: from the game's asset bundle named after the table when it uses bundles,
/// otherwise from the local copy Resources/Csv/&lt;name&gt;; LoadDirectly always reads a Resources
/// path.
/// </summary>
public class Table<T> : Singleton<Table<T>> where T : class, new()
{
    public const string LocalFolder = "Csv/";

    T[] m_datas = new T[0];
    Dictionary<int, T> m_byId = new Dictionary<int, T>();

    /// <summary>
    /// True once a read has put the table's rows in.
    /// </summary>
    public bool hasLoaded { get; private set; }

    public Table()
    {
    }

    /// <summary>
    /// All rows in file order.
    /// </summary>
    public T[] datas
    {
        get { return m_datas; }
    }

    public int count
    {
        get { return m_datas.Length; }
    }

    /// <summary>
    /// The row whose Id is id, or null.
    /// </summary>
    public T GetById(int id)
    {
        T data;
        m_byId.TryGetValue(id, out data);
        return data;
    }

    /// <summary>
    /// The first row whose column named column holds value, or null.
    /// </summary>
    public T GetByKey<K>(string column, K value)
    {
        Func<T, object> read = Reader(column);
        if (read == null)
        {
            return null;
        }
        for (int i = 0; i < m_datas.Length; i++)
        {
            if (object.Equals(read(m_datas[i]), value))
            {
                return m_datas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The first row whose column named column holds id (a column other than Id used as the key,
    /// e.g. GetByStrId(vip, "Level")), or null.
    /// </summary>
    public T GetByStrId(int id, string column)
    {
        return GetByKey<int>(column, id);
    }

    public ArrayList GetAllData()
    {
        return new ArrayList(m_datas);
    }

    public List<T> GetAllDataList()
    {
        return new List<T>(m_datas);
    }

    /// <summary>
    /// Reads the table named name (the key TableManager gives, e.g. "Card") and puts its rows in.
    /// A table that cannot be read is logged and left as it was.
    /// </summary>
    public IEnumerator DeSerializeNow(string name)
    {
        if (Singleton<TableManager>.me.IsUseBundle())
        {
            AssemblyResource resource = Singleton<ResourceDownManager>.me.getResource(ResourceLoadType.Table, name) as AssemblyResource;
            if (resource == null)
            {
                Debuger.LogError("Table " + name + ": no bundle resource");
                yield break;
            }
            while (!resource.readyToUse())
            {
                yield return null;
            }
            TextAsset bundled = resource.mainData as TextAsset;
            if (bundled == null)
            {
                Debuger.LogError("Table " + name + ": the bundle holds no text");
                yield break;
            }
            Fill(bundled.text, name);
        }
        else
        {
            LoadFromResources(LocalFolder + name);
            yield return null;
        }
    }

    /// <summary>
    /// Reads the table at once from a Resources path (e.g. "Csv/Card"). Unless reload is true, a
    /// table that has already loaded is kept as it is.
    /// </summary>
    public void LoadDirectly(string path, bool reload)
    {
        if (hasLoaded && !reload)
        {
            return;
        }
        LoadFromResources(path);
    }

    void LoadFromResources(string path)
    {
        TextAsset text = Resources.Load<TextAsset>(path);
        if (text == null)
        {
            Debuger.LogError("Table " + typeof(T).Name + ": no " + path);
            return;
        }
        Fill(text.text, path);
    }

    void Fill(string text, string source)
    {
        List<T> rows;
        try
        {
            rows = TableCsv.Parse<T>(text);
        }
        catch (FormatException e)
        {
            Debuger.LogError("Table " + source + ": " + e.Message);
            return;
        }

        Dictionary<int, T> byId = new Dictionary<int, T>();
        Func<T, object> readId = Reader("Id");
        if (readId != null)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                object id = readId(rows[i]);
                if (id is int)
                {
                    byId[(int)id] = rows[i];
                }
            }
        }
        m_datas = rows.ToArray();
        m_byId = byId;
        hasLoaded = true;
    }

    static Func<T, object> Reader(string column)
    {
        PropertyInfo property = typeof(T).GetProperty(column, BindingFlags.Public | BindingFlags.Instance);
        if (property != null && property.CanRead)
        {
            return delegate (T row) { return property.GetValue(row, null); };
        }
        FieldInfo field = typeof(T).GetField(column, BindingFlags.Public | BindingFlags.Instance);
        if (field != null)
        {
            return delegate (T row) { return field.GetValue(row); };
        }
        return null;
    }
}
