using System;
using Net.Data;

namespace Client.Data
{
    /// <summary>
    /// A boat's states (Boat.State).
    /// </summary>
    public enum BoatState
    {
        NONE = 0,
        /// <summary>
        /// Sailing: out on the route with its cargo.
        /// </summary>
        QUICK_MATCH = 1,
    }

    /// <summary>
    /// A seaway report waiting to be shown: what kind it is, who was involved, and what was won
    /// (gifts) or lost.
    /// </summary>
    public class NoticeMessage
    {
        public NoticeType type;
        public string Nick;
        public int Level;
        public int[] gifts;
        public int[] lose;
    }

    /// <summary>
    /// One boat as the seaway screens show it. CheckBoat takes the newest server copy and raises
    /// the change event of each part that differs from the copy held (all of them the first
    /// time), so the screens redraw only what changed; ClearBoat drops the boat.
    /// </summary>
    public class ClientBoat
    {
        public Boat boat;

        public event Action<Boat> OnNickChanged;
        public event Action<Boat> OnLabourChanged;
        public event Action<Boat> OnTeamLevelChanged;
        public event Action<Boat> OnRobTimesChanged;
        public event Action<Boat> OnContentChanged;
        public event Action<Boat> OnLeftChanged;
        public event Action<Boat> OnQualityChanged;
        public event Action<Boat> OnBuffChanged;

        public void CheckBoat(Boat newBoat)
        {
            Boat old = boat;
            boat = newBoat;
            if (newBoat == null)
            {
                return;
            }
            bool first = old == null;
            Raise(OnNickChanged, first || old.Nick != newBoat.Nick, newBoat);
            Raise(OnLabourChanged, first || old.Labour != newBoat.Labour || old.LabourID != newBoat.LabourID, newBoat);
            Raise(OnTeamLevelChanged, first || old.TeamLevel != newBoat.TeamLevel, newBoat);
            Raise(OnRobTimesChanged, first || old.RobTimes != newBoat.RobTimes, newBoat);
            Raise(OnContentChanged, first || !Same(old.Content, newBoat.Content), newBoat);
            Raise(OnLeftChanged, first || !Same(old.Left, newBoat.Left), newBoat);
            Raise(OnQualityChanged, first || old.Quality != newBoat.Quality, newBoat);
            Raise(OnBuffChanged, first || !SameBuff(old.Buff, newBoat.Buff), newBoat);
        }

        public void ClearBoat()
        {
            boat = null;
        }

        static void Raise(Action<Boat> handler, bool changed, Boat newBoat)
        {
            if (changed && handler != null)
            {
                handler(newBoat);
            }
        }

        static bool SameBuff(BoatBuff a, BoatBuff b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }
            return a.Type == b.Type && a.Value == b.Value;
        }

        internal static bool Same(int[] a, int[] b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }
            if (a.Length != b.Length)
            {
                return false;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// One island as the seaway screens show it: its map summary (info) and, when looked at, its
    /// full record (island). CheckIslandData and ChenckInfoData take the newest server copy and
    /// raise the change event of each part that differs; isChanged records a summary change not
    /// yet drawn.
    /// </summary>
    public class ClientIslandInfo
    {
        public Island island = new Island();
        public IslandInfo info = new IslandInfo();
        public bool isChanged;

        public event Action<IslandInfo> OnIslandInfoChanged;
        public event Action<Island> OnPvpChanged;
        public event Action<Island> OnFpChanged;
        public event Action<Island> OnProduceCoinChanged;
        public event Action<Island> OnRobItemsChanged;
        public event Action<Island> OnRobBoatTimesChanged;
        public event Action<Island> OnFilterChanged;

        public void CheckIslandData(Island newIsland)
        {
            if (newIsland == null)
            {
                return;
            }
            Island old = island;
            island = newIsland;
            Raise(OnPvpChanged, old.PVP != newIsland.PVP, newIsland);
            Raise(OnFpChanged, old.FP != newIsland.FP, newIsland);
            Raise(OnProduceCoinChanged, old.ProduceCoin != newIsland.ProduceCoin || old.ProduceDiamond != newIsland.ProduceDiamond, newIsland);
            Raise(OnRobItemsChanged, !ClientBoat.Same(old.RobContent, newIsland.RobContent), newIsland);
            Raise(OnRobBoatTimesChanged, old.RobBoatTimes != newIsland.RobBoatTimes, newIsland);
            Raise(OnFilterChanged, old.Filter != newIsland.Filter, newIsland);
        }

        public void ChenckInfoData(IslandInfo newInfo)
        {
            if (newInfo == null)
            {
                return;
            }
            IslandInfo old = info;
            info = newInfo;
            bool changed = old.PID != newInfo.PID || old.Nick != newInfo.Nick || old.TeamLevel != newInfo.TeamLevel
                || old.Type != newInfo.Type || old.Labour != newInfo.Labour || old.HeadPort != newInfo.HeadPort
                || old.Frame != newInfo.Frame || !ClientBoat.Same(old.RobReward, newInfo.RobReward);
            if (!changed)
            {
                return;
            }
            if (OnIslandInfoChanged != null)
            {
                OnIslandInfoChanged(newInfo);
            }
            else
            {
                isChanged = true;
            }
        }

        static void Raise(Action<Island> handler, bool changed, Island newIsland)
        {
            if (changed && handler != null)
            {
                handler(newIsland);
            }
        }
    }
}
