namespace Assets.Scripts.General
{
    /// <summary>
    /// A pooled object told when its pool spawns or despawns it.
    /// </summary>
    public interface ISpawner
    {
        void OnSpawned();

        void OnDespawned();
    }
}
