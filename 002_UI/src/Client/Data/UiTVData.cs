/*
 * Schedules looping server notices for the TV panel. Reload turns each LoopNotify into a
 * TvItemData with start and end times, a repeat interval in seconds and a countdown starting at
 * 60. On each call, showNotice shows at most one due notice and, once at least a second of
 * unscaled time has passed since the last tick, lowers every countdown by one. A shown notice has
 * IsRuning set, and the panel receives the item itself.
 */
using Net.Data;
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

namespace Client.Data
{
    public class TvItemData
    {
        public DateTime StartTime;
        public DateTime EndTime;
        /// <summary>
        /// Seconds between showings, copied into CountTime each time the notice is shown.
        /// </summary>
        public int Interval;
        /// <summary>
        /// Countdown that must reach 0 before the notice can be shown; showNotice lowers it by at
        /// most one per second.
        /// </summary>
        public int CountTime;
        public bool IsRuning;
        public String Desc;
    }

    public class UiTVData
    {
        private UiTvPanel m_tvPanel;
        private float m_time;
        private List<TvItemData> m_playList = new List<TvItemData>();

        public UiTVData()
        {

        }

        private void SetTVPanel()
        {
            if(m_tvPanel == null)
            {
                m_tvPanel = PanelManage.me.GetPanel<UiTvPanel>(PanelID.TvPanel);
            }
        }


        /// <summary>
        /// 重置播放数据
        /// </summary>
        /// <param name="m_datas"></param>
        public void Reload(LoopNotify[] m_datas)
        {
            // Replaces the whole schedule, so running flags and countdowns from the previous list
            // are dropped.
            m_playList.Clear();
            for (int i = 0; i < m_datas.Length; i++)
            {
                TvItemData tvItemData = new TvItemData();
                // The first showing waits for 60 ticks after a reload.
                tvItemData.CountTime = 60;
                // The server interval is in minutes; 5 becomes 300.
                tvItemData.Interval = m_datas[i].Interval * 60;
                tvItemData.StartTime = Utils.GetTime(m_datas[i].StartTime.ToString());
                tvItemData.EndTime = Utils.GetTime(m_datas[i].EndTime.ToString());
                tvItemData.Desc = m_datas[i].Content;
                tvItemData.IsRuning = false;
                m_playList.Add(tvItemData);
                Debuger.Log("TV Add " + tvItemData.Desc + " S " + tvItemData.StartTime.ToString() + " E " + tvItemData.EndTime.ToString());
            }
        }

        public void showNotice()
        {
            SetTVPanel();
            DateTime curTime = Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString());    //当前服务器时间
            // The array copy holds the same item objects, so changes made through it update the
            // play list.
            TvItemData[] listTemp = m_playList.ToArray();
            for (int i = 0; i < listTemp.Length; i++)
            {
                TvItemData item = listTemp[i];
                TimeSpan timeSpan = curTime.Subtract(item.StartTime);
                TimeSpan timeSpan2 = item.EndTime.Subtract(curTime);
                // Both the start and the end time are inclusive.
                if (timeSpan.Ticks >= 0 && timeSpan2.Ticks >= 0) //如果当前时间已经过开始时间 且 未过结束时间
                {
                    if (listTemp[i].IsRuning) //如果正在轮播,则保证轮播完成
                    {
                        // A running notice inside its window stops the scan, so notices after it
                        // wait until it is no longer running.
                        break;
                    }
                    if (listTemp[i].CountTime == 0) //展示公告
                    {
                        listTemp[i].IsRuning = true;
                        // Resetting the countdown to Interval means the notice comes back after
                        // that many ticks; for example, an interval of 5 minutes waits 300.
                        listTemp[i].CountTime = listTemp[i].Interval;
                        m_tvPanel.showCommonNotice(listTemp[i].Desc, listTemp[i]);
                        break;
                    }
                }
            }
            // At most one tick per call, and extra elapsed time is not carried over: if 2.5
            // seconds pass between calls, every countdown drops by only 1.
            if (Time.unscaledTime - m_time >= 1f)
            {
                m_time = Time.unscaledTime;
                for (int i = 0; i < listTemp.Length; i++)
                {
                    if (listTemp[i].CountTime <= 0)
                    {
                        // Countdowns at or below zero are held at 0, so they stay due until shown.
                        listTemp[i].CountTime = 0;
                        continue;
                    }
                    listTemp[i].CountTime = listTemp[i].CountTime - 1;

                }
            }
        }



    }
}
