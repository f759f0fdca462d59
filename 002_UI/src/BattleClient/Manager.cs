using System.Collections.Generic;
using BattleX;

namespace BattleClient
{
	public class Manager<T> where T : ITickerable
	{
	    public List<T> datas = new List<T>();
	    public List<T> adds = new List<T>();
	    public List<T> removes = new List<T>();
	    
	    public Manager() { }
		
		/// <summary>
		/// Add and Remove change datas directly. Calling either from inside a Ticker callback
		/// alters the list being enumerated and throws InvalidOperationException.
		/// </summary>
		public void Add(T t)
	    {
	        datas.Add(t);
	    }
	    
	    public void Remove(T t)
	    {
	        datas.Remove(t);
	    }
	    
	    public void Ticker()
	    {
	        foreach (T t in adds)
	        {
	            datas.Add(t);
	        }
	        adds.Clear();

	        foreach (T t in removes)
	        {
	            datas.Remove(t);
	        }
	        removes.Clear();

	        foreach (T t in datas)
	        {
	            t.Ticker();
	        }
	    }
	}
}
