// Stand-in for UnityEngine.SystemInfo (Unity engine is not part of this project): facts about this machine.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        // A stable id for this machine and user (hex of a hash of both names).
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (SHA1 sha = SHA1.Create())
                {
                    byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in hash) sb.Append(b.ToString("x2"));
                    return sb.ToString();
                }
            }
        }

        public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " PC"; } }

        public static string deviceName { get { return Environment.MachineName; } }

        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }
}
