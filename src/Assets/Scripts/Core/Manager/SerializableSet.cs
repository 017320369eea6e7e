/*
 * Deserializer.Deserialize walks the public instance fields declared here, takes each field's
 * element type as the row type, and calls that type's public static Fill with the field's array,
 * or an empty array when the field is null. So every field must be an array whose row type has
 * such a Fill, and a field added here is filled by its type alone, whatever its name.
 */
using UnityEngine;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// The settings asset that ships in the data bundle: the rows of each config table.
    /// </summary>
    public class SerializableSet : ScriptableObject
    {
        public ActvConsumeConfig[] ActvConsumeConfig;
        public ActvDrawCardConfig[] ActvDrawCardConfig;
        public ActvLimStandConfig[] ActvLimStandConfig;
        public ActvLoginTotalConfig[] ActvLoginTotalConfig;
        public ActvOnSaleConfig[] ActvOnSaleConfig;
        public ActvPayTotalConfig[] ActvPayTotalConfig;
        public ActvRouletteConfig[] ActvRouletteConfig;
        public BubbleConfig[] BubbleConfig;
        public ChapterConfig[] ChapterConfig;
        /// <summary>
        /// ItemTransformer builds type 2 items from these rows; Equipment shows the first two Attr
        /// values as main and the rest as deputy.
        /// </summary>
        public EquipmentConfig[] EquipmentConfig;
        public EscortConfig[] EscortConfig;
        public ExcaliburConfig[] ExcaliburConfig;
        public ForgeWingConfig[] ForgeWingConfig;
        public GameConfigConfig[] GameConfigConfig;
        public GodSuitConfig[] GodSuitConfig;
        public GodWeaponConfig[] GodWeaponConfig;
        public GuildSkillConfig[] GuildSkillConfig;
        /// <summary>
        /// Rows for every item type other than 2.
        /// </summary>
        public ItemConfig[] ItemConfig;
        public ItemTitleConfig[] ItemTitleConfig;
        public PetConfig[] PetConfig;
        public PetSkillConfig[] PetSkillConfig;
        public PreLoadConfig[] PreLoadConfig;
        public PresetNoticeConfig[] PresetNoticeConfig;
        public RebornConfig[] RebornConfig;
        public RoleAttribute2Config[] RoleAttribute2Config;
        public RoleAttribute3Config[] RoleAttribute3Config;
        public RoleAttribute4Config[] RoleAttribute4Config;
        public RoleAttributeConfig[] RoleAttributeConfig;
        public RoleClassConfig[] RoleClassConfig;
        public SetHeadBoxConfig[] SetHeadBoxConfig;
        public SetHeadConfig[] SetHeadConfig;
        public SevenDayTargetConfig[] SevenDayTargetConfig;
        public SkillAdaptConfig[] SkillAdaptConfig;
        public SkillConfig[] SkillConfig;
        public SkillUpgradeConfig[] SkillUpgradeConfig;
        public StageConfig[] StageConfig;
        public SysOpenLvConfig[] SysOpenLvConfig;
        public TrumpConfig[] TrumpConfig;
    }
}
