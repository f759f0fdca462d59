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
		/// Add and Remove queue changes that are applied to datas at the start of the next
		/// Ticker call, so either may be called from inside a Ticker callback.
		/// </summary>
		public void Add(T t)
	    {
	        adds.Add(t);
	    }
	    
	    public void Remove(T t)
	    {
	        removes.Add(t);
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
