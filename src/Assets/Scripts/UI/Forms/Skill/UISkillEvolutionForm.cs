/*
 * Shows one skill and, below it, one evolution bar per entry of the skill's Adapt JSON. Init must
 * run first: it records the template bar's parent and starts a bar pool with that template.
 * OnFormShow expects occupation (int), player level (int) and a SkillConfig, in that order. It
 * grows the pool or hides spare bars to match the entry count, then fills each visible bar. The
 * "Close" button closes the form.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.UIControl;
using Assets.Scripts.UI.UserInFo;
using Assets.Scripts.UI.UserInFo.Skill;
using LitJson;
using UnityEngine;

namespace Assets.Scripts.UI.Forms.Skill
{
    /// <summary>
    /// 技能进化UI
    /// </summary>
    public class UISkillEvolutionForm : BaseForm
    {
        [SerializeField, Space(10)] private SkillItem _skillItem;
        [SerializeField] private SkillEvolutionBar _evolutionBar;
        private Transform _barParent;
        /// <summary>
        /// Reused across shows; clones are added but never removed.
        /// </summary>
        private List<SkillEvolutionBar> _evolutionBars;

        public UISkillEvolutionForm()
        {
        }
        
        public override void Init()
        {
            base.Init();
            // Clones go under this parent so they sit beside the template.
            _barParent = _evolutionBar.transform.parent;
            _evolutionBars = new List<SkillEvolutionBar>(3);
            _evolutionBars.Add(_evolutionBar);
        }

        public override void OnFormShow(params object[] param)
        {
            base.OnFormShow(param);

            var occupation = (int)param[0];
            var playerLevel = (int)param[1];
            var skillConfig = param[2] as SkillConfig;
            _skillItem.InitSkill(0, occupation, playerLevel, skillConfig);
            var adaptConfig = JsonMapper.ToObject(skillConfig.Adapt);
            // Example: pool 1, three entries: the template is activated and two clones added
            // (copied while active). Next show with two entries: bars 0 and 1 shown, bar 2 hidden.
            if (adaptConfig.Count > _evolutionBars.Count)
            {
                foreach (var bar in _evolutionBars)
                    bar.gameObject.SetActive(true);

                //初始化技能进化条
                for (var i = _evolutionBars.Count; i < adaptConfig.Count; i++)
                    _evolutionBars.Add(Instantiate(_evolutionBar, _barParent));
            }
            else
            {
                for (var i = 0; i < _evolutionBars.Count; i++)
                {
                    _evolutionBars[i].gameObject.SetActive(i < adaptConfig.Count);
                }
            }

            for (var i = 0; i < adaptConfig.Count; i++)
            {
                // Each entry is a pair: [0] selects the SkillAdaptConfig, [1] is passed on as the
                // last argument.
                _evolutionBars[i].Init(i, playerLevel, SkillAdaptConfig.Get((int)adaptConfig[i][0]), skillConfig, (int)adaptConfig[i][1]);
            }
        }

        public override void OnClick(GameObject button)
        {
            base.OnClick(button);

            switch (button.name)
            {
                case "Close":
                    CloseForm();
                    break;
            }
        }
    }
}
