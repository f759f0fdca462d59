/*
 * Holds the login session data (channel, login name, keysum, a uid list and a role that defaults
 * to 1) and builds random nicknames. A nickname is one first, one second and one last part from
 * the RandNickData table, joined with no separator. The constructor leaves mUids null, so Init
 * must run before anything adds to it.
 */
using System;
using System.Collections.Generic;
using Net;
using Net.Data;
using Common;
using UnityEngine;

namespace Client.Data
{
    public class UiLoginData
    {
        public ChannelInfo mChannelInfo;
        public string mLoginName;
        public string mKeysum;
        public List<string> mUids;
        public int mRole = 1;

        public UiLoginData()
        {
        }

        public void Init()
        {
            mUids = new List<string>();
        }


        /// <summary>
        /// Every non-null FirstN, SecondN and LastN in the table goes into its own pool, and one
        /// entry is drawn from each pool. For example, pools of 3, 5 and 2 entries give 30 possible
        /// nicks. The role argument does not affect the result.
        /// </summary>
        public string GetRandomNick(int role)
        {
            string nick = string.Empty;
            RandNickData[] nicks = Singleton<Table<RandNickData>>.me.datas;
            RandNickData randNick = null;
            List<string> FirstNs = new List<string>();
            List<string> SecondNs = new List<string>();
            List<string> LastNs = new List<string>();
            
            for (int i = 0; i < Singleton<Table<RandNickData>>.me.count; i++)
            {
                randNick = nicks[i];
                {
                    if (randNick.FirstN != null)
                    {
                        FirstNs.Add(randNick.FirstN);
                    }

                    if (randNick.SecondN != null)
                    {
                        SecondNs.Add(randNick.SecondN);
                    }

                    if (randNick.LastN != null)
                    {
                        LastNs.Add(randNick.LastN);
                    }
                }
            }

            // The integer overload of Random.Range excludes its maximum, so each index falls in
            // 0..Count-1. The table must supply at least one of each part, or the indexing below
            // throws.
            int index1 = UnityEngine.Random.Range(0, FirstNs.Count);
            int index2 = UnityEngine.Random.Range(0, SecondNs.Count);
            int index3 = UnityEngine.Random.Range(0, LastNs.Count);
            {
                // The log separates the parts with spaces, but the returned nick joins them
                // directly.
                Debuger.Log(Singleton<StringManager>.me.GetById(StringIndex.Name162) + FirstNs[index1] + "  " + SecondNs[index2] + "   " + LastNs[index3]);
                nick = FirstNs[index1] + SecondNs[index2] + LastNs[index3];
            }


            return nick;
        }
    }
}
