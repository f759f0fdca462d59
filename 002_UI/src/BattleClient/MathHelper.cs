/*
 * Static numeric helpers for rounding up and clamping.
 */
using System;

namespace BattleClient
{
	public class MathHelper
	{	
		public MathHelper()
		{
		}

	    /// <summary>
	    /// Rounds toward positive infinity before the cast, so 2.1 gives 3 and -1.5 gives -1.
	    /// </summary>
	    public static int  CeilToInt(float f){
	        return (int)System.Math.Ceiling(f);
	    }
	    
		public static float  Clamp01(float value){
			if (value < 0.0F){
				return 0.0F;
			}else if (value > 1.0F){
	            return 1.0F;
	        }else{
	            return value;	
			}
		}

		/// <summary>
		/// min is tested first, so if min exceeds max the result is min for values below min and
		/// max for all others.
		/// </summary>
		public static float Clamp(float value, float min, float max)
		{  		
	    	if (value < min)
				value = min;
			else if (value > max)
				value = max;
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{  		
	    	if (value < min)
				value = min;
			else if (value > max)
				value = max;
			return value;
		}
    }
}
