/*
 * Singleton registry of tickable items whose Add and Remove calls are queued and only applied at
 * the start of Ticker, so the list never changes while it is being iterated. Adds are applied
 * before removes, so an item added and removed before the same Ticker never ticks. Reset drops all
 * items and any pending changes.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleX;

namespace BattleClient
{
	public class SingletonManager<T> : Singleton<SingletonManager<T>> where T : ITickerable
	{
	    public List<T> datas = new List<T>();
	    public List<T> adds = new List<T>();
	    public List<T> removes = new List<T>();
	    
	    public SingletonManager() { }
	    
		public void Reset()
		{
			datas = new List<T>();
	        adds = new List<T>();
	        removes = new List<T>();
		}
		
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
