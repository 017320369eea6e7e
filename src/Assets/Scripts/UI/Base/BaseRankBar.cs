/*
 * Leaderboard row that adds a rank badge, an optional guild name and month-card decorations to the
 * role bar. Init fills the base fields first and then styles the rank. CheckMonthCard reads
 * another player's card expiry times from JSON, and CheckMyMonthCard reads the local player's from
 * DataManager. Both derive a MonthCardType the same way, set the matching sprites and show or hide
 * a super-card banner effect that is created the first time it is needed.
 */
using UnityEngine;
using UnityEngine.UI;

using LitJson;

using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.Core.Player;
using Assets.Scripts.UI.PopUp.Recharge;

namespace Assets.Scripts.UI.Base
{
    public class BaseRankBar : BaseRoleBar
    {
        [SerializeField]
        private GameObject _noRankGameObject;
        [SerializeField]
        private Image _rankBgImage;
        [SerializeField]
        private Image _rankFrameImage;
        [SerializeField]
        private Text _rankText;
        /// <summary>
        /// Both month-card methods use this image without a null check, unlike the optional images
        /// in this class.
        /// </summary>
        public Image _monthImage;
        [SerializeField]
        private Image _rankMonthCardImage;
        public Text _GuildNameText;

        private MonthCardType _monthCardType;

        /// <summary>
        /// The banner is instantiated once and then reused by toggling it active.
        /// </summary>
        private GameObject _superCardPartical;

        /// <summary>
        /// Holds the rank last passed to Init, and subclasses can read it.
        /// </summary>
        protected int Rank;

        public override void Init(JsonData jsonData)
        {
            // Index layout: 0 playerId, 1 level, 2 name, 3 vipLevel, 4 avatarId, 5 value (parsed
            // from its JSON text as a long), 6 guild name, 7 rank. This differs from BaseRoleBar's
            // layout.
            Init(jsonData[2].ToString(), (int)jsonData[1], (int)jsonData[3], long.Parse(jsonData[5].ToJson()), (int)jsonData[4], (int)jsonData[0], (int)jsonData[7], jsonData[6].ToString());
        }

        public virtual void Init(string playerName, int level, int vipLevel, long value, int avatarId, int playerId, int rank, string guildName)
        {
            Init(playerName, level, vipLevel, value, avatarId, playerId);

            Rank = rank;
            // Rank 2 gets the arena background sprite for 2 with a white tint. Rank 7 shows "7" on
            // a clear background. Rank 0 or below blanks the text and shows the no-rank marker.
            if (rank > 0)
            {
                _rankText.text = Rank.ToString();
                if (Rank < 4)
                {
                    _rankBgImage.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetArenaBgSprite(Rank);
                    _rankBgImage.color = Color.white;
                }
                else
                {
                    _rankBgImage.color = Color.clear;
                }
                if (_noRankGameObject != null)
                {
                    _noRankGameObject.SetActive(false);
                }
            }
            else
            {
                if (_noRankGameObject != null)
                {
                    _noRankGameObject.SetActive(true);
                }
                _rankText.text = string.Empty;
                _rankBgImage.color = Color.clear;
            }
            if (_rankFrameImage != null)
            {
                // The frame sprite is requested for every rank, including 0 and below.
                _rankFrameImage.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetRankBgSprite(Rank);
            }
            if (_GuildNameText != null)
            {
                // A guild name of "0" counts as no guild, the same as an empty one.
                if (string.IsNullOrEmpty(guildName) || guildName.Equals("0"))
                {
                    _GuildNameText.gameObject.SetActive(false);
                }
                else
                {
                    _GuildNameText.gameObject.SetActive(true);
                    _GuildNameText.text = string.Format(GameConst.StringRankGuildName, guildName);
                }
            }
        }

        /// <summary>
        /// 检查月卡和超级月卡信息
        /// </summary>
        public void CheckMonthCard(JsonData jsonData)
        {
            _monthCardType = MonthCardType.None;
            if (jsonData != null)
            {
                _monthImage.gameObject.SetActive(true);

                int monthType = 0;
                int currentTime = GameConst.SwitchUTCTime(System.DateTime.Now);
                // Keeps the 1-based index of the last expiry that is still in the future. For
                // example, [future, future, past] gives 2 and all past gives 0.
                for (int i = 0; i < jsonData.Count; i++)
                {
                    if (long.Parse(jsonData[i].ToJson()) > currentTime)
                    {
                        monthType = i + 1;
                    }
                }
                // A zero result hides the month image, but it still becomes the stored card type
                // through the cast below.
                if (monthType <= jsonData.Count && monthType > 0)
                {
                    _monthImage.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetMonthCardSprite(monthType);
                }
                else
                {
                    _monthImage.gameObject.SetActive(false);
                }
                _monthCardType = (MonthCardType)monthType;
            }
            else
            {
                // With null data the type stays None, yet the rank month-card sprite and the
                // banner are still updated for None.
                _monthImage.gameObject.SetActive(false);
            }

            if (_rankMonthCardImage != null)
            {
                _rankMonthCardImage.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetRankMonthCardSprite(_monthCardType);
            }

            CheckSuperCardPartical(_monthCardType);
        }

        private void CheckSuperCardPartical(MonthCardType type)
        {
            if (type == MonthCardType.SuperCard)
            {
                if (_superCardPartical == null)
                {
                    // The loaded prefab becomes a child of this bar and is reset to zero local
                    // position and unit scale.
                    _superCardPartical = Instantiate(MonoBehaviourSingleton<ResourcesManager>.Instance.Load<GameObject>("Effects/SuperCardBanner"), transform);
                    _superCardPartical.transform.localPosition = GameConst.Vector3Zero;
                    _superCardPartical.transform.localScale = GameConst.Vector3One;
                }
                _superCardPartical.SetActive(true);
            }
            else
            {
                if (_superCardPartical != null)
                {
                    _superCardPartical.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 检查月卡和超级月卡信息
        /// </summary>
        public void CheckMyMonthCard()
        {
            int monthType = 0;
            _monthImage.gameObject.SetActive(true);
            int currentTime = GameConst.SwitchUTCTime(System.DateTime.Now);
            // Uses the same derivation as CheckMonthCard, with each stored time cast to int. The
            // month image is switched on first and there is no null-data branch.
            int monthLen = MonoBehaviourSingleton<DataManager>.Instance.PlayerData.MonthCardTime.Length;
            for (int i = 0; i < monthLen; i++)
            {
                if ((int)MonoBehaviourSingleton<DataManager>.Instance.PlayerData.MonthCardTime[i] > currentTime)
                {
                    monthType = i + 1;
                }
            }
            if (monthType <= monthLen && monthType > 0)
            {
                _monthImage.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetMonthCardSprite(monthType);
            }
            else
            {
                _monthImage.gameObject.SetActive(false);
            }
            _monthCardType = (MonthCardType)monthType;

            if (_rankMonthCardImage != null)
            {
                _rankMonthCardImage.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetRankMonthCardSprite(_monthCardType);
            }

            CheckSuperCardPartical(_monthCardType);
        }
    }
}
