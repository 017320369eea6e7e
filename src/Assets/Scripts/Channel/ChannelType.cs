namespace Assets.Scripts.Channel
{
    /// <summary>
    /// The channel the game was built for; None is the official build.
    /// </summary>
    public enum ChannelType
    {
        None,
        Other1,
        ChannelCt,
        Ztezx,
        Samsung,
        UC,
        Qihu360,
        TencentYybao,
        TT,
        QK,
        Huawei,
        Oppo,
        Dangle,
        Mi,
        Baidu,
        Nubiya,
        Vivo,
        Meizu
    }
}
