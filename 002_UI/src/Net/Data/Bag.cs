/*
 * Inventory and mail shapes. Bag holds int-to-int item counts and Equip records, and the mail
 * messages carry a whole mailbox, a single MailData or a bare array of mail ids.
 */
using System.Collections.Generic;

/// 玩家背包管理

namespace Net.Data
{
    public class Bag
    {
        public Bag() { }
        public Dictionary<int, int> Item { get; set; }
        /// <summary>
        /// Keyed by long, the width of the Int64 equipment ids in EquipDel and EquipOn, though
        /// Equip.Id itself is int.
        /// </summary>
        public Dictionary<long, Equip> Equip { get; set; }
    }

    public class MailGo : NetMsg
    {
        public MailGo()
        {
        }
        public int[] Ids
        {
            get;
            set;
        }
    }

    public class Mail : NetMsg
    {
        public Mail() { }

		/// <summary>
		/// Keyed by int, the same type as MailData.Id.
		/// </summary>
		public Dictionary<int,MailData> Mails{get;set;}
    }

    public class MailOne : NetMsg
    {
        public MailOne() { }
        public MailData Mail { get; set; }
    }

    public class MailData
    {
        public MailData() { }
        public int Id { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public int IsRead { get; set; }
        public int FromPid { get; set; }
        public string FromName { get; set; }
        public long SendTime { get; set; }
        public bool IsHaveAdd { get; set; }
        public Dictionary<int, int> Items { get; set; }
        public Dictionary<int, int> Values { get; set; }
    }
    
}
