/*
 * Keeps an ordered list of pending big-skill requests, at most one per role index. As an event
 * receiver it re-checks a role whenever its Mp changes or one of its buffs is removed. When auto
 * battle is switched on it also queues every eligible player role in slots 0–5. Requests leave
 * from the front through Dequeue, or by role through RemoveSkill. Reset re-registers with the
 * event system and replaces the list, so StartBattle's reset gives each battle an empty queue.
 */
using System;
using System.Collections.Generic;
using BattleInterface;

namespace BattleHost
{
	class BigSkillQueue : Singleton<BigSkillQueue>,EventReceiver
	{
		public List<ManualInputData> queue = new List<ManualInputData>();

		public void Init()
		{
			Singleton<BattleEventSystem>.me.RegistReceiver(this);
		}
		
		public void onEvent(BattleEvent evt)
		{
			if(evt.eventType==BattleEventType.RolePropertyChanged){
				BattleEvent_RolePropertyChanged e = evt as BattleEvent_RolePropertyChanged;
				if(e.property == RoleProperty.Mp){
					TryEnqueRole(e.role);
				}
			}
			else if(evt.eventType == BattleEventType.RoleBuffRemoved){
				BattleEvent_RoleBuffRemoved e = evt as BattleEvent_RoleBuffRemoved;
				TryEnqueRole(e.role);
			}
		}

		/// <summary>
		/// A role is queued only if it can use its big skill, is not an animal and the battle is
		/// PVP. It also needs an index of 9 or more or an automatic battle. For example, slot 12 is
		/// queued in a manual PVP battle but slot 3 is not, and non-PVP battles queue nothing here.
		/// </summary>
		public void TryEnqueRole(Role r)
		{
			if(r.CanUseBigSkill()){
				if(!r.isAnimal){
					if(Singleton<Battle>.me.IsPVPBattle()){
						if(r.roleIndex>=9 || Singleton<Battle>.me.isAutoBattle)
							Enqueue(new ManualInputData(r.roleIndex, 2, true));
					}
				}
			}
		}

		/// <summary>
		/// Switching auto off finds no roles, so nothing is queued and existing entries stay.
		/// Switching it on queues ready roles in slots 0–5 in Battle.CompareRoleBySp order.
		/// </summary>
		public void OnSwitchAutoBattle()
		{
			List<Role> roles = new List<Role>();
			if(Singleton<Battle>.me.isAutoBattle){
				for(int i = 0; i < 6; i++){
					Role r = Singleton<Battle>.me.roles[i];
					if(r!=null){
						if(r.CanUseBigSkill()){
							roles.Add(r);
						}
					}
				}
			}

			roles.Sort(Battle.CompareRoleBySp);
			foreach(Role r in roles){
				Role role = r;
				Enqueue(new ManualInputData(role.roleIndex, 2, true));
			}
		}

		public void Reset()
		{
			Singleton<BattleEventSystem>.me.RegistReceiver(this);
			queue = new List<ManualInputData>();
		}

		public void ResetStep()
		{

		}

		public int Count{
			get{return queue.Count;}
		}

		/// <summary>
		/// A request for a role that already has one is dropped, so the first request keeps its
		/// place in line.
		/// </summary>
		public void Enqueue(ManualInputData manualInputData)
		{
			ManualInputData oldMid=queue.Find(i=>(i.Roleidx==manualInputData.Roleidx));
			if(oldMid!=null){
				return;
			}
			queue.Add(manualInputData);
		}

		public bool _ContainInputData(int roleIndex)
		{
			ManualInputData oldMid=queue.Find(i=>(i.Roleidx==roleIndex));
			if(oldMid!=null){
				return true;
			}

			return false;
		}

		/// <summary>
		/// Removes from the front, so requests are served in the order accepted, and it returns
		/// null when empty.
		/// </summary>
		public ManualInputData Dequeue()
		{
			if(queue.Count!=0){
				ManualInputData bid = queue[0];
				queue.RemoveAt(0);
				return bid;
			}
			return null;
		}

		/// <summary>
		/// Removes the single entry for the role, which Enqueue guarantees is unique. An absent
		/// role is a no-op.
		/// </summary>
		public void RemoveSkill(int roleIndex)
		{
			ManualInputData delInputData=queue.Find(i=>(i.Roleidx==roleIndex));
			if(delInputData==null){
				return;
			}
			queue.Remove(delInputData);
		}
	}
}
