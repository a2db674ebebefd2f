/*
 * Static exploration entry points keyed by map id; SweepMap also takes a round count.
 */
using DorraTec.Client.Network;
using DorraTec.Data;

namespace DorraTec.Client.Managers
{
    public static class ExploreManager
    {
        public static void ExploreMap(int mapId)
        {
        }

        public static void FightBoss(int mapId)
        {
        }

        public static void SweepMap(int mapId, int round)
        {
        }
    }
}
