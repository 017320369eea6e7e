/*
 * Tracks one bubble of a given BubbleTipType. Start loads its cooldown from BubbleConfig,
 * subscribes to BubbleTipControl's click event and, if the bubble is Active, adds it to the
 * control's beReadyBubble list. A click of the same type on a bubble that is not Lock removes it
 * from that list and starts a once-per-second countdown. When the countdown ends the bubble
 * becomes Lock and ignores further clicks.
 */
using UnityEngine;

public class BubbleCheck : MonoBehaviour
{
    public BubbleRotation rotation;
    [HideInInspector]
    public BubbleConfig bubbleConfig;
    public BubbleTipType bubbleType = BubbleTipType.Rift;
    public BubbleStatus bubbleStatus;
    private int CDTime;

    void Start()
    {
        bubbleConfig = BubbleConfig.Get((int)bubbleType);
        CDTime = bubbleConfig.Cooldown;
        Assets.Scripts.General.MonoBehaviourSingleton<BubbleTipControl>.Instance.ClickBubbleAction += HideBubble;
        ShowBubble();
    }

    void OnDestroy()
    {
        // If no control is found, nothing is unsubscribed.
        BubbleTipControl control = FindObjectOfType<BubbleTipControl>();
        if (control != null)
        {
            control.ClickBubbleAction -= HideBubble;
        }
    }

    public void HideBubble(BubbleTipType type)
    {
        if (type == bubbleType)
        {
            if (bubbleStatus != BubbleStatus.Lock)
            {
                if (Assets.Scripts.General.MonoBehaviourSingleton<BubbleTipControl>.Instance.beReadyBubble.Contains(this))
                {
                    Assets.Scripts.General.MonoBehaviourSingleton<BubbleTipControl>.Instance.RemoveBeReadyBubble(this);
                }
                bubbleStatus = BubbleStatus.CoolDown;
                CheckCoolDown();
            }

        }
    }

    private void ShowBubble()
    {
        switch (bubbleStatus)
        {
            case BubbleStatus.Lock:
                if (Assets.Scripts.General.MonoBehaviourSingleton<BubbleTipControl>.Instance.beReadyBubble.Contains(this))
                {
                    Assets.Scripts.General.MonoBehaviourSingleton<BubbleTipControl>.Instance.beReadyBubble.Remove(this);
                }
                break;
            case BubbleStatus.Active:
                Assets.Scripts.General.MonoBehaviourSingleton<BubbleTipControl>.Instance.beReadyBubble.Add(this);
                break;
            case BubbleStatus.CoolDown:
                break;
            default:
                break;
        }
    }

    public void CheckCoolDown()
    {
        // Cancelling first keeps a repeat click from running two timers. The first tick fires at
        // once, so a Cooldown of 5 reaches Lock after about 4 seconds.
        CancelInvoke("CheckCoolDownTime");
        CDTime = bubbleConfig.Cooldown;
        InvokeRepeating("CheckCoolDownTime", 0, 1);
    }

    private void CheckCoolDownTime()
    {
        CDTime--;
        if (CDTime <= 0)
        {
            bubbleStatus = BubbleStatus.Lock;
            CancelInvoke("CheckCoolDownTime");
        }
    }
}
