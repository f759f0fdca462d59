/// <summary>
/// A table's asset bundle (CsvData/&lt;name&gt;.unity3d); its main asset is the table's CSV text
/// (Table&lt;T&gt;.DeSerializeNow reads it).
/// </summary>
public class TableResource : AssemblyResource
{
    public TableResource()
    {
    }
}
