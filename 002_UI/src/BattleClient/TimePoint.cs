/*
 * One-shot timer that is read by polling. It starts already triggered, Reset schedules it delay
 * seconds from now, and Try returns true once after that time has passed.
 */
using UnityEngine;

namespace BattleClient
{
	public class TimePoint
	{
		public float delay;
		public float startTime;
		public bool hasTriggerd = true;

		public TimePoint()
		{
		}

		public void Disable()
		{
			hasTriggerd = true;
		}

		public void Reset(float delay)
		{
			hasTriggerd = false;
			this.delay = delay;
			this.startTime = Time.time + delay;
		}

		public bool Try()
		{
			if (!hasTriggerd && Time.time >= startTime)
			{
				hasTriggerd = true;
				return true;
			}

			return false;
		}
	}
}
