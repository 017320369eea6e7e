using PathologicalGames;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// Makes the player object of an occupation from the scene's "Player" pool, whose prefabs are
    /// named by occupation; BasePlayer.Recycle gives it back.
    /// </summary>
    public static class PlayerFactory
    {
        public const string PoolName = "Player";

        public static BasePlayer CreatePlayer(Occupation occupation)
        {
            return PoolManager.Pools[PoolName].Spawn(occupation.ToString()).GetComponent<BasePlayer>();
        }
    }
}
