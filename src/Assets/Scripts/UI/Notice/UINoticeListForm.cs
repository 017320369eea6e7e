/*
 * Turns server notice entries into display strings and shows them in two ways on one shared text
 * and canvas. The scrolling list moves each message left until it reaches a computed x, then loads
 * the next. The player queue fades each message in, holds it three seconds, fades it out for a
 * second and a half, then advances. InitNoticeList fills both queues and sets _noticeConfig for
 * each entry before the Check helpers read it, so those helpers only work from inside that loop.
 * LateUpdate drives both motions each frame from the Move, _show and _hide flags.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using Assets.Scripts.General;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Settings;

namespace Assets.Scripts.UI.Notice
{
    public class UINoticeListForm : MonoBehaviourSingleton<UINoticeListForm>
    {
        /// <summary>
        /// Template of the entry being parsed. InitNoticeList sets it for each entry, and
        /// CheckActivityNotice, CheckSevenDayNotice and CheckEquipNotice read its Content and
        /// ActvSite.
        /// </summary>
        private PresetNoticeConfig _noticeConfig;
        private GodSuitConfig _godSuitConfig;
        private GodWeaponConfig _godWeaponConfig;
        /// <summary>
        /// Scrolling queue; ShowNoticeList rebuilds it, and it is cleared once its last message has
        /// scrolled to the end.
        /// </summary>
        private List<string> NoticeList = new List<string>();
        /// <summary>
        /// Fade queue; ShowNoticePlayer rebuilds it, and it is not cleared when its last message
        /// ends.
        /// </summary>
        private List<string> NoticePlayer = new List<string>();
        /// <summary>
        /// Index of the scrolling message on screen; DoMove advances it, and SetNoticeList resets
        /// it to 0 after the last one.
        /// </summary>
        private int _noticeCount;
        private int _noticePlayerCount;
        /// <summary>
        /// Local x the text must reach before the next scrolling message loads; SetNoticeList sets
        /// it for each message.
        /// </summary>
        private float _endX;
        /// <summary>
        /// True while a scrolling message is moving; LateUpdate calls DoMove only then.
        /// </summary>
        public bool Move = false;
        /// <summary>
        /// _show fades in every frame and _hide fades out; SetNoticePlayer and StartHide switch
        /// between them.
        /// </summary>
        private bool _show = false;
        private bool _hide = false;

        [Space(5)]
        public Canvas TransForCanvas;
        public Image BgImage;

        [Space(5)]
        public Text Text_Notice;
        public Transform TextNoticeTrans;
        public Transform StarTransform;
        public Transform EndTransform;

        /// <summary>
        /// Replaces any queued scrolling messages and starts from the first. If nothing parses, the
        /// canvas and Move are left as they were, so a message already moving finishes, finds the
        /// cleared list and hides the canvas.
        /// </summary>
        public void ShowNoticeList(JsonData jsonStr)
        {
            NoticeList.Clear();
            InitNoticeList(jsonStr, NoticeList);
            _noticeCount = 0;
            if (NoticeList.Count > 0)
            {
                // NoticeControl decides whether the canvas shows, but the scroll still runs while
                // it is hidden.
                TransForCanvas.enabled = MonoBehaviourSingleton<NoticeControl>.Instance.IsCanShowList;
                SetNoticeList();
            }
        }

        /// <summary>
        /// Each entry is read as an array. Index 0 is literal text, used only for type 0. Index 1
        /// is the notice type, which picks a PresetNoticeConfig. Index 2 holds the parameters put
        /// into its Content. Strings are appended to noticeInfo, so the caller clears it first.
        /// </summary>
        private void InitNoticeList(JsonData jsonStr, List<string> noticeInfo)
        {
            if (jsonStr != null)
            {
                for (int j = 0; j < jsonStr.Count; j++)
                {
                    // Null entries are skipped without adding anything.
                    if (jsonStr[j] == null) continue;
                    string noticeString = null;
                    int noticeType = (int)jsonStr[j][1];
                    if (noticeType != 0)
                    {
                        _noticeConfig = PresetNoticeConfig.Get((int)jsonStr[j][1]);
                        // Types 107 and 108 share one equipment format built in CheckEquipNotice.
                        if (noticeType == 107)
                        {
                            noticeString = CheckEquipNotice(jsonStr[j][2]);
                        }
                        else if (noticeType == 108)
                        {
                            noticeString = CheckEquipNotice(jsonStr[j][2]);
                        }
                        else if (noticeType == 202 || noticeType == 1201)
                        {
                            // Index 2 is a pair of player name and config id, and the config's
                            // Name fills the second slot; the suit, pet and trump branches below
                            // use the same shape with their own config.
                            _godWeaponConfig = GodWeaponConfig.Get((int)jsonStr[j][2][1]);
                            noticeString = string.Format(_noticeConfig.Content, jsonStr[j][2][0].ToString(), _godWeaponConfig.Name);
                        }
                        else if (noticeType == 203 || noticeType == 1202)
                        {
                            _godSuitConfig = GodSuitConfig.Get((int)jsonStr[j][2][1]);
                            noticeString = string.Format(_noticeConfig.Content, jsonStr[j][2][0].ToString(), _godSuitConfig.Name);
                        }
                        else if (noticeType == 204)
                        {
                            // Type 204 puts the second value in as it is, without a lookup.
                            noticeString = string.Format(_noticeConfig.Content, jsonStr[j][2][0].ToString(), jsonStr[j][2][1]);
                        }
                        else if (noticeType == 205 || noticeType == 1203)
                        {
                            noticeString = string.Format(_noticeConfig.Content, jsonStr[j][2][0], PetConfig.Get((int)jsonStr[j][2][1]).Name);
                        }
                        else if (noticeType == 206 || noticeType == 1204)
                        {
                            noticeString = string.Format(_noticeConfig.Content, jsonStr[j][2][0], TrumpConfig.Get((int)jsonStr[j][2][1]).Name);
                        }
                        else if (noticeType >= 300 && noticeType < 400)
                        {
                            // A 300-399 notice whose chapter is missing or unknown adds nothing.
                            if (jsonStr[j].Count > 2)
                            {
                                if (jsonStr[j][2].IsArray && jsonStr[j][2].Count > 2
                                    && ChapterConfig.GetDictionary().ContainsKey((int)jsonStr[j][2][2]))
                                {
                                    // Chapter data is read as name, order and chapter id. An order
                                    // of 0 leaves its slot empty; any other order is formatted
                                    // through GameConst.StringOrder. The chapter's Id and MapName
                                    // fill the last two slots.
                                    var chapterData = jsonStr[j][2];
                                    ChapterConfig config = ChapterConfig.Get((int)chapterData[2]);
                                    noticeString = string.Format(_noticeConfig.Content, 
                                        new object[]{jsonStr[j][2][0],
                                            (int)chapterData[1] == 0 ? string.Empty : string.Format(GameConst.StringOrder, chapterData[1]),
                                            config.Id, config.MapName });
                                }
                            }
                        }
                        else if (noticeType == 1101)
                        {
                            // The escort types keep the car id at different indexes. Type 1101
                            // reads it from index 1, with the name at 0. Type 1102 reads it from
                            // index 2, after two names. Type 1006 reads it from index 0, with the
                            // name after it and the car first in the format. Each car name is
                            // wrapped in the color of its CarLv read as an ItemQuality.
                            var config = EscortConfig.Get((int)jsonStr[j][2][1]);
                            var name = jsonStr[j][2][0].ToString();
                            noticeString = string.Format(_noticeConfig.Content, name, QualityColor.TransToColor(config.CarName, (ItemQuality)config.CarLv));
                        }
                        else if (noticeType == 1102)
                        {
                            var config = EscortConfig.Get((int)jsonStr[j][2][2]);
                            var name = jsonStr[j][2][1].ToString();
                            noticeString = string.Format(_noticeConfig.Content, jsonStr[j][2][0], name, QualityColor.TransToColor(config.CarName, (ItemQuality)config.CarLv));
                        }
                        else if (noticeType == 1006)
                        {
                            var config = EscortConfig.Get((int)jsonStr[j][2][0]);
                            var name = jsonStr[j][2][1].ToString();
                            noticeString = string.Format(_noticeConfig.Content, QualityColor.TransToColor(config.CarName, (ItemQuality)config.CarLv), name);
                        }
                        else if (noticeType == 1302)
                        {
                            noticeString = string.Format(_noticeConfig.Content, jsonStr[j][2][0], jsonStr[j][2][1]);
                        }
                        else if (noticeType >= 2000 && noticeType < 2900)
                        {
                            // Activity types span 2000 to 2899 and seven-day types 2901 to 2999;
                            // 2900 itself matches neither and reaches the generic branch below.
                            noticeString = CheckActivityNotice(jsonStr[j][2]);
                        }
                        else if (noticeType > 2900 && noticeType < 3000)
                        {
                            noticeString = CheckSevenDayNotice(jsonStr[j][2]);
                        }
                        else if (noticeType == 291)
                        {
                            ExcaliburConfig excaliburConfig = ExcaliburConfig.Get(1);
                            // The second value is 1-based, so 1 picks Name[0] of config 1, which
                            // is fixed here.
                            noticeString = string.Format(_noticeConfig.Content, jsonStr[j][2][0], excaliburConfig.Name[(int)jsonStr[j][2][1] - 1]);
                        }
                        else if (noticeType == 292)
                        {
                            // The third value both selects the config and fills the third slot.
                            int cnt = (int)jsonStr[j][2][2];
                            ExcaliburConfig excaliburConfig = ExcaliburConfig.Get(cnt);
                            noticeString = string.Format(_noticeConfig.Content, jsonStr[j][2][0], excaliburConfig.Name[(int)jsonStr[j][2][1] - 1], cnt);
                        }
                        else if (jsonStr[j][2] != null)
                        {
                            // For any other type, an array fills the slots in order as strings, a
                            // scalar fills slot 0, and a missing index 2 shows Content unchanged.
                            if (jsonStr[j][2].IsArray)
                            {
                                string[] replaceString = new string[jsonStr[j][2].Count];
                                for (int s = 0; s < replaceString.Length; s++)
                                {
                                    replaceString[s] = jsonStr[j][2][s].ToString();
                                }
                                noticeString = string.Format(_noticeConfig.Content, replaceString);
                            }
                            else
                            {
                                noticeString = string.Format(_noticeConfig.Content, jsonStr[j][2].ToString());
                            }
                        }
                        else
                        {
                            noticeString = _noticeConfig.Content;
                        }
                    }
                    else
                    {
                        // Type 0 carries ready text in index 0 and uses no config.
                        noticeString = jsonStr[j][0].ToString();
                    }
                    // A null result, such as a 300-399 notice without a known chapter, is not
                    // queued.
                    if (noticeString != null)
                    {
                        noticeInfo.Add(noticeString);
                    }
                }
            }
        }

        /// <summary>
        /// Each parameter becomes a string, and one that holds a comma is read as a type,id pair.
        /// At index ActvSite the pair names an activity; elsewhere it names an item. For example,
        /// with ActvSite 1, "3,15" at index 1 gives ActvOnSaleConfig 15's Name. Parts that are not
        /// integers make int.Parse throw.
        /// </summary>
        private string CheckActivityNotice(JsonData jsonData)
        {
            string[] noticeStrings = new string[jsonData.Count];
            for (int i = 0; i < noticeStrings.Length; i++)
            {
                noticeStrings[i] = jsonData[i].ToString();
                if (noticeStrings[i].Contains(","))
                {
                    string[] actvInfo = noticeStrings[i].Split(',');
                    if (i == _noticeConfig.ActvSite)
                    {
                        noticeStrings[i] = GetActivityName(int.Parse(actvInfo[0]), int.Parse(actvInfo[1]));
                    }
                    else
                    {
                        noticeStrings[i] = GetItemName(int.Parse(actvInfo[0]), int.Parse(actvInfo[1]));
                    }
                }
            }
            return string.Format(_noticeConfig.Content, noticeStrings);
        }

        /// <summary>
        /// Only the parameter at ActvSite is converted: it is parsed as a SevenDayTargetConfig id
        /// and replaced by its ThemeName. The rest go in as their text.
        /// </summary>
        private string CheckSevenDayNotice(JsonData jsonData)
        {
            string[] noticeStrings = new string[jsonData.Count];
            for (int i = 0; i < noticeStrings.Length; i++)
            {
                noticeStrings[i] = jsonData[i].ToString();
                if (i == _noticeConfig.ActvSite)
                {
                    noticeStrings[i] = SevenDayTargetConfig.Get(int.Parse(noticeStrings[i])).ThemeName;
                }
            }
            return string.Format(_noticeConfig.Content, noticeStrings);
        }

        /// <summary>
        /// Index 0 fills the first slot, and index 1 is reduced modulo 1000000 to an equipment id,
        /// so 12000345 gives 345.
        /// </summary>
        private string CheckEquipNotice(JsonData jsonData)
        {
            int eqpId = (int)jsonData[1] % 1000000;
            var eqpConfig = EquipmentConfig.Get(eqpId);
            int forgeLv = 0;
            // Levels at or past the GameConfigConfig 3103 value show a forge order of one per full
            // ten levels past it: with a value of 100, level 125 gives 2. Below that value, or
            // fewer than ten levels past it, forgeLv stays 0 and the plain level plus StringLevel
            // is shown instead.
            if (eqpConfig.EqpLevel >= GameConfigConfig.Get(3103).Value)
            {
                forgeLv = (eqpConfig.EqpLevel - GameConfigConfig.Get(3103).Value) / 10;
            }
            string eqpLevel = forgeLv > 0 ? string.Format(GameConst.StringOrder, forgeLv) : eqpConfig.EqpLevel + GameConst.StringLevel;
            return string.Format(_noticeConfig.Content, jsonData[0], eqpLevel, eqpConfig.EqpName);
        }

        /// <summary>
        /// Types 7, 8 and any type not listed return the type number as text.
        /// </summary>
        private string GetActivityName(int type, int id)
        {
            switch (type)
            {
                case 1:
                    return ActvRouletteConfig.Get(id).Name;
                case 2:
                    return ActvConsumeConfig.Get(id).Name;
                case 3:
                    return ActvOnSaleConfig.Get(id).Name;
                case 4:
                    return ActvDrawCardConfig.Get(id).Name;
                case 5:
                    return ActvPayTotalConfig.Get(id).Name;
                case 6:
                    return ActvLoginTotalConfig.Get(id).Name;
                case 7:
                    break;
                case 8:
                    break;
                case 9:
                    return ActvLimStandConfig.Get(id).Name;
            }
            return type.ToString();
        }

        /// <summary>
        /// Resolves the pair as one unit of that item and wraps its name in its quality color.
        /// </summary>
        private string GetItemName(int type, int id)
        {
            var item = ItemTransformer.TransformItem(type, id, 1);
            return QualityColor.TransToColor(item.ItemName, item.Quality);
        }

        /// <summary>
        /// Loads message _noticeCount and sets where it starts and stops. Past the end, it clears
        /// the queue, hides the canvas and stops the movement.
        /// </summary>
        private void SetNoticeList()
        {
            if (_noticeCount < NoticeList.Count)
            {
                Text_Notice.text = NoticeList[_noticeCount];
                // The number of characters that are not shown is estimated from two splits. Three
                // pieces from the "color" split give 3 / 2 * 11 + 2 * 7 = 25, and each
                // space-separated piece from the second split adds one more.
                string[] colorString = Text_Notice.text.Split(new string[] { "color" }, System.StringSplitOptions.RemoveEmptyEntries);
                int markupLength = 0;
                if (colorString.Length > 0)
                {
                    markupLength = colorString.Length / 2 * 11 + (colorString.Length - 1) * 7;
                }
                colorString = Text_Notice.text.Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);
                if (colorString.Length > 0)
                {
                    markupLength += colorString.Length;
                }
                // Every message restarts at StarTransform's position.
                TextNoticeTrans.localPosition = StarTransform.localPosition;
                int textLength = Text_Notice.text.Length - markupLength;
                // The first eight characters are free, so a text of 20 counted characters scrolls
                // 12 font sizes past EndTransform and one of eight or fewer stops at it.
                if (textLength > 8)
                {
                    _endX = EndTransform.localPosition.x - (textLength - 8) * Text_Notice.fontSize;
                }
                else
                {
                    _endX = EndTransform.localPosition.x;
                }
                Move = true;
            }
            else
            {
                NoticeList.Clear();
                _noticeCount = 0;
                TransForCanvas.enabled = false;
                Move = false;
            }
        }

        /// <summary>
        /// Shows message _noticePlayerCount with a fade-in and schedules StartHide three seconds
        /// later. Past the end, it stops both fades and hides the canvas.
        /// </summary>
        private void SetNoticePlayer()
        {
            if (_noticePlayerCount < NoticePlayer.Count)
            {
                Text_Notice.text = NoticePlayer[_noticePlayerCount];
                _show = true;
                _hide = false;
                Invoke("StartHide", 3f);
            }
            else
            {
                _hide = false;
                _show = false;
                TransForCanvas.enabled = false;
            }
        }

        /// <summary>
        /// Each flag runs its step every frame it is set, and the flags are separate, so scrolling
        /// and fading can be active together.
        /// </summary>
        public void LateUpdate()
        {
            if (Move)
            {
                DoMove();
            }
            if (_show)
            {
                DoAlpha();
            }
            if (_hide)
            {
                HideAlpha();
            }
        }

        private void DoMove()
        {
            // Moves left by NoticeControl.MoveSpeed local units per second, independent of frame
            // rate.
            TextNoticeTrans.SetLocalX(TextNoticeTrans.GetLocalX() - MonoBehaviourSingleton<NoticeControl>.Instance.MoveSpeed * Time.deltaTime);
            // Reaching _endX counts the message as done and loads the next one.
            if (TextNoticeTrans.GetLocalX() <= _endX)
            {
                Move = false;
                _noticeCount++;
                SetNoticeList();
            }
        }

        private void DoAlpha()
        {
            // Called every frame while _show holds; the third argument makes the fade ignore
            // Time.timeScale.
            BgImage.CrossFadeAlpha(1f, 1, true);
            Text_Notice.CrossFadeAlpha(1f, 1, true);
            // The canvas is turned on here, so player messages show even when the scrolling list
            // left it hidden.
            TransForCanvas.enabled = true;
        }

        private void HideAlpha()
        {
            BgImage.CrossFadeAlpha(0, 1, true);
            Text_Notice.CrossFadeAlpha(0, 1, true);
        }

        /// <summary>
        /// Runs after the three-second hold: it switches to fading out and schedules the next
        /// message 1.5 seconds later.
        /// </summary>
        private void StartHide()
        {
            _show = false;
            _hide = true;
            Invoke("StartShow", 1.5f);
        }

        /// <summary>
        /// Advances to the next queued player message, or ends the queue.
        /// </summary>
        private void StartShow()
        {
            _noticePlayerCount++;
            SetNoticePlayer();
        }

        /// <summary>
        /// Clears the queue and starts from the first message. One still showing or fading is cut
        /// off with its pending hide and show.
        /// </summary>
        public void ShowNoticePlayer(JsonData jsonStr)
        {
            NoticePlayer.Clear();
            InitNoticeList(jsonStr, NoticePlayer);
            _noticePlayerCount = 0;
            if (NoticePlayer.Count > 0)
            {
                CancelInvoke();
                SetNoticePlayer();
            }
        }
    }
}
