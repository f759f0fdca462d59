/*
 * Reset(n) arms the counter. With Reset(2), Try returns false, then true, then false for good;
 * Disable returns it to zero.
 */
namespace BattleHost
{
	/// <summary>
	/// 倒计数器：Try 只在把计数从1减到0的那一次返回true。
	/// </summary>
	class Counter
	{
		public int counter;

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
