/*
 * Counts down from a reset value. Try returns true only on the call that reaches zero, so Reset(3)
 * gives false, false, true, then false.
 */
using UnityEngine;

namespace BattleClient
{
	public class Counter
	{
		public int counter;

		public Counter()
		{
		}
		
		public void Reset(int counter)
		{
			this.counter = counter;
		}
		
		public bool Try()
		{
			if (counter > 0)
			{
				counter--;
				if (counter == 0)
				{
					return true;
				}
			}
			
			return false;
		}

        public void Disable()
        {
            counter = 0;
        }
	}
}
