using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using UnityEngine;

/// <summary>
/// 气泡提示
/// </summary>
public class BubbleTipControl : MonoBehaviourSingleton<BubbleTipControl>
{
    /// <summary>
    /// Unit:Seconds
    /// </summary>
    private int CheckTime = 60;

    /// <summary>
    /// trans
    /// </summary>
    private Transform trans;

    /// <summary>
    /// 父级
    /// </summary>
    [Space(10)]
    [SerializeField]
    private Transform _bubbleParenTransform;

    /// <summary>
    /// 气泡预制体
    /// </summary>
    [Space(5)]
    [SerializeField]
    private BubbleItem _bubbleItem;


    /// <summary>
    /// 递增的气泡
    /// </summary>
    [HideInInspector]
    public BubbleCheck CurrenBubbleCheck;

    /// <summary>
    /// 是否显示气泡
    /// </summary>
    [HideInInspector]
    public bool SHOWBUBBLE;

    /// <summary>
    /// 已触发的提示
    /// </summary>
    [HideInInspector]
    public System.Collections.Generic.List<BubbleCheck> beReadyBubble = new System.Collections.Generic.List<BubbleCheck>(1);

    /// <summary>
    /// 气泡显示的时间
    /// </summary>
    private int DurationTime;

    /// <summary>
    /// 气泡状态
    /// </summary>
    public System.Action<bool> BubbleStatusAction;


    //气泡点击
    public System.Action<BubbleTipType> ClickBubbleAction;

    /// <summary>
    /// 气泡状态
    /// </summary>
    /// <param name="show"></param>
    public void OnBubbleStatus(bool show)
    {
        if (BubbleStatusAction != null)
        {
            BubbleStatusAction(show);
        }
    }

    /// <summary>
    /// 气泡点击
    /// </summary>
    /// <param name="type"></param>
    public void OnClickBubble(BubbleTipType type)
    {
        //关闭判断
        if (CurrenBubbleCheck != null && CurrenBubbleCheck.bubbleType == type)
        {
            HideBubble();
            CancelInvoke("CheckShowTime");
        }

        if (ClickBubbleAction != null)
        {
            ClickBubbleAction(type);
        }
    }

    /// <summary>
    /// Arms the first check after twice the normal interval, so the first bubble waits 120 seconds
    /// by default.
    /// </summary>
    void Start()
    {
        trans = transform;
        ClearAllBubble();
        CancelInvoke("CheckBubbleCurrent");
        Invoke("CheckBubbleCurrent", CheckTime * 2);

        // Hides the bubble object on a false status and shows it again on a true one; the show flag
        // and current check stay set.
        BubbleStatusAction += CheckShowBubble;
    }


    /// <summary>
    /// 清空所有气泡
    /// </summary>
    void ClearAllBubble()
    {
        SHOWBUBBLE = false;
        beReadyBubble.Clear();
    }

    /// <summary>
    /// 添加就绪的气泡
    /// </summary>
    /// <param name="item"></param>
    public void AddBeReadyBubble(BubbleCheck item)
    {
        if (!beReadyBubble.Contains(item))
        {
            beReadyBubble.Add(item);
        }
    }

    /// <summary>
    /// 移除气泡
    /// </summary>
    /// <param name="item"></param>
    public void RemoveBeReadyBubble(BubbleCheck item)
    {
        if (beReadyBubble.Contains(item))
        {
            beReadyBubble.Remove(item);
        }
    }

    #region 气泡的显示逻辑

    /// <summary>
    /// 当前气泡显示
    /// </summary>
    void CheckBubbleCurrent()
    {
        //如果没有气泡并且在普通战斗场景中才显示气泡
        if (!SHOWBUBBLE && GameManager.Instance.IsInGameMode(GameMode.LevelNormal))
        {
            //气泡列表显示容量判断
            if (beReadyBubble.Count > 0)
            {
                // Keeps the highest-order ready bubble; replacing a chosen bubble requires Active
                // status, and the new one is marked Show.
                for (int i = 0; i < beReadyBubble.Count; i++)
                {
                    if (beReadyBubble[i] != null)
                    {
                        //如果CurrenBubbleCheck是空的
                        if (CurrenBubbleCheck == null)
                        {
                            CurrenBubbleCheck = beReadyBubble[i];
                        }
                        else if (CurrenBubbleCheck.bubbleConfig.Order < beReadyBubble[i].bubbleConfig.Order)
                        {
                            //当已经激活的气泡不会再下一次显示，直到冷却完成下次才出现
                            if (beReadyBubble[i].bubbleStatus == BubbleStatus.Active)
                            {
                                beReadyBubble[i].bubbleStatus = BubbleStatus.Show;
                                CurrenBubbleCheck = beReadyBubble[i];
                            }
                        }
                    }
                }

                if (CurrenBubbleCheck != null)
                {
                    ShowBubble();
                }
            }
            else
            {
                // Retries while nothing is ready.
                Invoke("CheckBubbleCurrent", CheckTime);
            }
        }
        else if (!IsInvoking("CheckBubbleCurrent"))
        {
            // A bubble showing or a scene other than normal battle retries too, unless a check is
            // already due.
            Invoke("CheckBubbleCurrent", CheckTime);
        }
    }

    /// <summary>
    /// 显示
    /// </summary>
    void ShowBubble()
    {
        BubbleItem currenBubbleItem;
        //一个格子在显示
        if (trans.childCount > 0)
        {
            currenBubbleItem = trans.GetChild(0).GetComponent<BubbleItem>();
        }
        else
        {
            currenBubbleItem = Instantiate(_bubbleItem, trans);
            currenBubbleItem.transform.localPosition = GameConst.Vector3Zero;
            currenBubbleItem.transform.localScale = GameConst.Vector3One;
        }

        currenBubbleItem.InitBubble(CurrenBubbleCheck);
        SHOWBUBBLE = true;
        currenBubbleItem.gameObject.SetActive(true);
        DurationTime = CurrenBubbleCheck.bubbleConfig.Duration;

        // Counts down the duration once per second from now.
        InvokeRepeating("CheckShowTime", 0, 1);
        CancelInvoke("CheckBubbleCurrent");
        //阻塞CD
        InvokeRepeating("CheckBubbleCurrent", 0, CheckTime);


    }

    /// <summary>
    /// 关闭
    /// </summary>
    void HideBubble()
    {
        if (trans.childCount > 0 && CurrenBubbleCheck != null)
        {
            trans.GetChild(0).gameObject.SetActive(false);
            // Cools the bubble down and drops it from the ready list so it is not picked again
            // until re-added.
            CurrenBubbleCheck.bubbleStatus = BubbleStatus.CoolDown;
            CurrenBubbleCheck.CheckCoolDown();
            beReadyBubble.Remove(CurrenBubbleCheck);
            CurrenBubbleCheck = null;
            SHOWBUBBLE = false;
        }
    }

    /// <summary>
    /// 显示气泡时间,时间到了，自动关闭
    /// </summary>
    void CheckShowTime()
    {
        DurationTime--;
        //判断是否过时，或者是否异常状态
        if (DurationTime <= 0 || !GameManager.Instance.IsInGameMode(GameMode.LevelNormal))
        {
            HideBubble();
            CancelInvoke("CheckShowTime");
        }
    }

    void CheckShowBubble(bool show)
    {
        if (CurrenBubbleCheck != null)
        {
            trans.GetChild(0).gameObject.SetActive(show);
        }
    }
    #endregion
}
