namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// One entry of the pet list: its config, state and level.
    /// </summary>
    public class PetData
    {
        public PetConfig Config;
        public PetState PetState;
        public int PetLevel;
    }
}
