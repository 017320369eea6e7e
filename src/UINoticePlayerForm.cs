/*
 * A singleton form component whose only member is a private JsonData field for notice data.
 */
using UnityEngine;
using Assets.Scripts.General;
using Assets.Scripts.Core.Manager;
using LitJson;
using Assets.Scripts.Core.Settings;
using UnityEngine.UI;
using UnityEngine.Events;

public class UINoticePlayerForm : MonoBehaviourSingleton<UINoticePlayerForm>
{
    private JsonData noticeJsonData;
}
