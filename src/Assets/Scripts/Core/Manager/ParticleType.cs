namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// The particle effects that ParticleManager shows.
    /// </summary>
    public enum ParticleType
    {
        CrusaderAttack1,
        CrusaderAttack2,
        CrusaderAttack3,
        DropItem1,
        DropItem2,
        TransferOut,
        TransferIn,
        PlayerReborn,
        CollectItem
    }
}
