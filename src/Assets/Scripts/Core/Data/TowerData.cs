using LitJson;

namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// The player's tower progress, filled from the server's tower info [floor, challenges left].
    /// </summary>
    public class TowerData
    {
        public bool IsDataReady;

        public int Floor;

        public int Challenges;

        public void Clear()
        {
            IsDataReady = false;
            Floor = 0;
            Challenges = 0;
        }

        public void Reset(JsonData jsonData)
        {
            Floor = (int)jsonData[0];
            Challenges = (int)jsonData[1];
            IsDataReady = true;
        }
    }
}
