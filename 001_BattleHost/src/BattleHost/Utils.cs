/*
 * Copies an object by creating a new instance of its runtime type and assigning it each public
 * property value through reflection.
 */
using System;
using System.Reflection;
namespace BattleHost
{
    static class Utils
    {
        public static object DeepCopy(object s)
        {
            Type ss = s.GetType();
            // Activator.CreateInstance requires a public parameterless constructor on that type.
            object d = System.Activator.CreateInstance(s.GetType());
            PropertyInfo[] p = ss.GetProperties();

            for (int i = 0; i < p.Length; i++)
            {
                PropertyInfo p1 = p[i];
                p1.SetValue(d, p1.GetValue(s, null), null);
            }

            return d;
        }
    }
}
