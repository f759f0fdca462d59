//------------------------------------------------------------ Inlcude
using UnityEngine;

public class GameUtility
{
    /// <summary>
    /// Avoid to divide with 0.
    /// Return 1 if the input value smaller that 1
    /// </summary>
    public static float SettlementFactorChanger(float inputValue)
    {
         // For example, 0.5 or -2 becomes 1, while 3.5 stays 3.5.
         if(inputValue < 1.0f)
             return 1.0f;
        else
            return inputValue;
    }
}
