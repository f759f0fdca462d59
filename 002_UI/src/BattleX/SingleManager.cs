using UnityEngine;
using System.Collections.Generic;
namespace BattleX
{
	/// <summary>
	/// Process-wide registry of tickable items, accessed through the Singleton base. Add and Remove
	/// only queue changes, and they are applied at the start of the next Ticker call.
	/// </summary>
	public class SingletonManager<T>:Singleton<SingletonManager<T>>where T :ITickerable 
	{
		public List<T> datas = new List<T>();
		public List<T> adds  = new List<T>();
		public List<T> removes  = new List<T>();
		public SingletonManager()
		{
			
		}
		public void Reset()
		{
			datas = new List<T>();
			adds  = new List<T>();
			removes  = new List<T>();
		}
		public void Add(T t)
		{
			Debuger.Log("SingletonManager.Add:");
			adds.Add(t);
		}
		public void Remove(T t)
		{
			removes.Add(t);
		}
		/// <summary>
		/// Pending adds are applied before pending removes, so an item added and removed in the
		/// same frame is never ticked. The lists are cleared before ticking so the foreach over
		/// datas is not disturbed by later queued changes.
		/// </summary>
		public void Ticker()
		{
			foreach(var item in adds)
			{
				datas.Add(item);
			}
			foreach(var item in removes)
			{
				datas.Remove(item);
			}

			adds.Clear();
			removes.Clear();
			
			foreach(var item in datas)
			{
				item.Ticker();
			}
		}
	}
	/// <summary>
	/// Add and Remove queue changes that are applied to datas at the start of the next Ticker
	/// call, so either may be called from inside an item's Ticker.
	/// </summary>
	public class Manager<T>where T : ITickerable
	{
		public List<T> datas = new List<T>();
		public List<T> adds  = new List<T>();
		public List<T> removes  = new List<T>();
		public Manager()
		{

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
			foreach(var item in adds)
			{
				datas.Add(item);
			}
			foreach(var item in removes)
			{
				datas.Remove(item);
			}
			adds.Clear();
			removes.Clear();
			foreach(var item in datas)
			{
				item.Ticker();
			}
		}
	}
}
