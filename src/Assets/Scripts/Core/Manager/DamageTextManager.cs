/*
 * Shows floating combat text by spawning named prefabs from the "DamageText" spawn pool and
 * placing them on a UI canvas over a world position. Each public Show method only picks a prefab
 * name and a text and passes them to ShowText, which converts the position through WorldToUiPoint.
 * Display can be switched off, for instance by the main form's exit event once
 * BindingMainFormEvent has run. Spawned texts go back through RecycleDamageText.
 */
using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.General;
using PathologicalGames;
using UnityEngine;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Damage;
using Assets.Scripts.UI.Forms.Main;
 
namespace Assets.Scripts.Core.Manager
{
    public class DamageTextManager : MonoBehaviourSingleton<DamageTextManager>
    {
        /// <summary>
        /// Set in Start to this object's transform. It must be a RectTransform on a Canvas, because
        /// WorldToUiPoint casts it and Start reads the Canvas camera.
        /// </summary>
        [HideInInspector] public Transform TextRooTransform;

        /// <summary>
        /// The main camera projects world points to the screen; _uiCamera, the Canvas's world
        /// camera, maps screen points back into canvas space.
        /// </summary>
        private Camera _mainCamera;

        private Camera _uiCamera;

        private SpawnPool _damageTextPool; 

        /// <summary>
        /// Prefab names in the spawn pool; ShowText spawns by these names, so each must exist in
        /// the pool.
        /// </summary>
        private const string PlayerDamageText = "pd";

        private const string PlayerDamageCritical = "pdc";

        private const string PlayerDamageSkillText = "pds";

        private const string PlayerDamageSkillCritical = "pdsc";

        private const string PlayerDamageMiss = "pdm";

        private const string PlayerSkillName = "ps";

        private const string PlayerCure = "pr";

        private const string MonsterDamageText = "md";

        private const string MonsterDamageCritical = "mdc";

        private const string MonsterDamageMiss = "mdm";  
        private const string PlayerParry = "ppd";
        private const string PlayerHold = "pht";
        private const string PlayerFireDamage = "pfd";
        private const string PlayOffsetDamage = "pod";
        private const string PlayInvincible = "pai";
        private const string PlayerRevive = "par";

        private bool _canShowText = true;
        /// <summary>
        /// Start needs a Canvas on this object and a Camera.main; a ShowText call before Start
        /// finds no pool.
        /// </summary>
        void Start()
        {
            TextRooTransform = transform;
            _mainCamera = Camera.main;
            _uiCamera = TextRooTransform.GetComponent<Canvas>().worldCamera;
            Init();

        }

        private void Init()
        {
            _canShowText = true;
            _damageTextPool = PoolManager.Pools["DamageText"];
        }

        public void BindingMainFormEvent()
        {
            // The as-cast yields null if the form is not a UIMainForm, and the next line then
            // throws. Each call adds another pair of handlers.
            UIMainForm uiMainForm = UIManager.Instance.GetForm(UIFormId.UIMainForm) as UIMainForm;

            uiMainForm.OnEnterMainForm += EnableShowText;
            uiMainForm.OnExitMainForm += DisableShowText;
        }

        public void EnableShowText()
        {
            _canShowText = true;
        }

        public void DisableShowText()
        {
            _canShowText = false;
        }

        public void ShowEnemyDamageText(Vector3 pos, string text)
        {
            ShowText(MonsterDamageText, pos, text);
        }

        public void ShowEnemyCrtDamageText(Vector3 pos, string text)
        {
            ShowText(MonsterDamageCritical, pos, text);
        }

        public void ShowSkillDamage(Vector3 pos, string text, string skillName)
        {
            ShowText(PlayerDamageSkillText, pos, text, skillName);
        }

        public void ShowSkillCrtDamage(Vector3 pos, string text, string skillName)
        {
            ShowText(PlayerDamageSkillCritical, pos, text, skillName);
        }

        public void ShowEnemyMiss(Vector3 pos)
        {
            ShowText(MonsterDamageMiss, pos);
        }

        public void ShowPlayerDamageText(Vector3 pos, string text)
        {
            ShowText(PlayerDamageText, pos, text);
        }

        public void ShowPlayerCrtDamageText(Vector3 pos, string text)
        {
            ShowText(PlayerDamageCritical, pos, text);
        }

        /// <summary>
        /// Uses the same prefab as the two-argument overload but passes a skill name through to
        /// SetText.
        /// </summary>
        public void ShowPlayerDamageText(Vector3 pos, string text, string skillName)
        {
            ShowText(PlayerDamageText, pos, text, skillName);
        }

        public void ShowPlayerCrtDamageText(Vector3 pos, string text, string skillName)
        {
            ShowText(PlayerDamageCritical, pos, text, skillName);
        }

        public void ShowPlayerMiss(Vector3 pos)
        {
            ShowText(PlayerDamageMiss, pos);
        }

        public void ShowPlayerSkillName(Vector3 pos, string text)
        {
            ShowText(PlayerSkillName, pos, text);
        }

        public void ShowPlayerCure(Vector3 pos, string text)
        {
            ShowText(PlayerCure, pos, text);
        }

        private void ShowText(string textName, Vector3 pos, string text = null, string skillName = null)
        {
            // While text is off nothing is spawned, so hidden texts use no pool objects.
            if (!_canShowText) return;
            Transform damageTrans = _damageTextPool.Spawn(textName);
            if (damageTrans == null) return;
            // Without a skill name, a null text leaves the prefab's own text, as for miss,
            // invincible and revive. With a skill name both strings are passed, even a null text.
            if (skillName == null)
            {
                if (text != null) damageTrans.GetComponent<DamageText>().SetText(text);
            }
            else
            {
                damageTrans.GetComponent<DamageText>().SetText(text, skillName);
            }
            // The point is in TextRooTransform's local space, so it lines up only if the spawned
            // object's parent shares that space.
            damageTrans.localPosition = WorldToUiPoint(pos);
            damageTrans.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// 世界坐标转换UI坐标
        /// </summary>
        public Vector2 WorldToUiPoint(Vector3 worldPos)
        {
            Vector2 result;
            // The world point goes to screen pixels through the main camera, then into the root's
            // local rectangle through the UI camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(TextRooTransform as RectTransform,
                _mainCamera.WorldToScreenPoint(worldPos), _uiCamera, out result);
            return result;
        }

        public void RecycleDamageText(Transform damageTrans)
        {
            // Hands the instance back to the DamageText pool for a later ShowText to reuse.
            _damageTextPool.Despawn(damageTrans);
        }

        public void ShowPlayerParry(Vector3 pos, long value)
        {
            // Adds a plus sign, so a value of 120 shows "+120".
            ShowText(PlayerParry, pos, "+"+value);
        }

        public void ShowPlayerHold(Vector3 pos, string timeStr)
        {
            ShowText(PlayerHold, pos, timeStr);
        }

        public void ShowPlayerFireDamage(Vector3 pos, long fireDamage)
        {
            ShowText(PlayerFireDamage, pos, fireDamage.ToString());
        }

        public void ShowPlayerOffsetDamage(Vector3 pos, long damage)
        {
            // Adds a minus sign, so 35 shows "-35"; a negative value gives two signs, for example
            // "--35".
            ShowText(PlayOffsetDamage, pos, "-"+damage);
        }

        public void ShowInvincible(Vector3 pos)
        {
            ShowText(PlayInvincible, pos);
        }

        public void ShowRevive(Vector3 pos)
        {
            ShowText(PlayerRevive, pos);
        }
    }

}
