/*
 * Fills one pet skill row from the config entry at index: name, icon and description. Active rows
 * show the plain name with a green suffix. Inactive rows are greyed and add red unlock text built
 * from the first value of that Skill JSON entry.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Assets.Scripts.Core.Items;
using Assets.Scripts.General;

public class PetSkillItem : Assets.Scripts.UI.PopUp.Trump.TrumpSkillItem{
    public void Init(PetConfig config, bool open,int index) {
        string name = config.SkillName[index];
        JsonData skillData = JsonMapper.ToObject(config.Skill)[index];
        if (open) {
            SkillName.text = name + string.Format(GameConst.StringGreenContent,"(已激活)");
        } else {
            SkillName.text = string.Format(GameConst.StringGrayContent, name) + string.Format(GameConst.StringRedContent, string.Format(GameConst.StringUpgradeLvActive,skillData[0]));
        }
        SkillIcon.SetImage(config.SkillIcon[index]);
        SkillIcon.material = Assets.Scripts.General.MonoBehaviourSingleton<Assets.Scripts.UI.MaterialManager>.Instance.GetStencilMaterial(open);
        // The first skill's description takes one value from the entry; later skills take three.
        string discribe = index == 0 ? 
            string.Format(PetSkillConfig.Get((int)skillData[1]).Desc,(int)skillData[2])  
            : string.Format(PetSkillConfig.Get((int)skillData[1]).Desc, (int)skillData[2], (int)skillData[3], (int)skillData[4]);
        SkillDes.text = open ? discribe : string.Format(GameConst.StringGrayContent, discribe);
    }
    
}
