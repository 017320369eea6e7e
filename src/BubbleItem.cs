/*
 * Shows a text bubble next to another UI element. InitBubble copies the text, side and parent from
 * the given BubbleCheck, hides every side's visual, then hands the element's RectTransform to the
 * positioning step. That step turns on the visual for the side and sets this bubble's anchored
 * position from the parent and element local positions, the element's size, and the bubble and
 * arrow image sizes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleItem : MonoBehaviour
{
    #region inspector
    /// <summary>
    /// Indexed by side: Left and BottomLeft use 0, BottomRight and Right use 1, TopLeft 2 and
    /// TopRight 3, so four entries are needed.
    /// </summary>
    [SerializeField] private GameObject[] rotationGameObject;

    [Space(5)]
    [SerializeField] private Text bubbleText;

    [Space(5)]
    [SerializeField] private RectTransform rectTransform;

    [Space(5)]
    [SerializeField] private RectTransform bubbleIamge;
    [SerializeField] private RectTransform arrowImage;

    [SerializeField] private RectTransform itemRectTransform;
    #endregion

    private BubbleRotation rotation;
    private BubbleConfig bubbleConfig;
    /// <summary>
    /// Parent of the source element; its local position is added so the offset covers both parent
    /// and element local positions.
    /// </summary>
    private Transform targetParent;

    public void InitBubble(BubbleCheck currentBubble)
    {
        bubbleConfig = currentBubble.bubbleConfig;
        this.rotation = currentBubble.rotation;
        targetParent = currentBubble.transform.parent;

        bubbleText.text = bubbleConfig.Desc;

        // Hiding all first means that calling this again leaves only the current side's visual
        // active.
        for (int i = 0; i < rotationGameObject.Length; i++)
        {
            rotationGameObject[i].SetActive(false);
        }

        //位置调整 需要额外考虑 气泡本身size以及箭头的size
        ComputeAnchorPositonAndRotation(currentBubble.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Moves outward from the element's centre by half the element size plus half the bubble image
    /// size on each axis, with the sign chosen by side.
    /// </summary>
    private void ComputeAnchorPositonAndRotation(RectTransform currentRectTransform)
    {
        float parentPositionY = targetParent.localPosition.y;
        float parentPosiotionX = targetParent.localPosition.x;

        float itemPositionY = currentRectTransform.localPosition.y;
        float itemPositonX = currentRectTransform.localPosition.x;

        float itemSizeY = currentRectTransform.sizeDelta.y;
        float itemSizeX = currentRectTransform.sizeDelta.x;

        float positionY = 0f;
        float positonX = 0f;
        switch (rotation)
        {

            case BubbleRotation.Left:
                rotationGameObject[0].SetActive(true);
                // With parent y 100, element y 20, element height 40 and bubble height 60, y = 100
                // + 20 + 20 + 30 = 170.
                positionY = parentPositionY + itemPositionY + itemSizeY / 2 + bubbleIamge.sizeDelta.y / 2;
                positonX = parentPosiotionX + itemPositonX + itemSizeX / 2 + bubbleIamge.sizeDelta.x / 2;
                break;

            case BubbleRotation.BottomLeft:
                rotationGameObject[0].SetActive(true);

                positionY = parentPositionY + itemPositionY + itemSizeY / 2 + bubbleIamge.sizeDelta.y / 2 + arrowImage.sizeDelta.y;
                // Subtracting the full element width and adding 10 moves the bubble left from the
                // Left position.
                positonX = parentPosiotionX + itemPositonX + itemSizeX / 2 + bubbleIamge.sizeDelta.x / 2 - itemSizeX + 10f;
                break;

            case BubbleRotation.BottomRight:
                rotationGameObject[1].SetActive(true);

                positionY = parentPositionY + itemPositionY + itemSizeY / 2 + bubbleIamge.sizeDelta.y / 2;
                positonX = parentPosiotionX + itemPositonX - itemSizeX / 2 - bubbleIamge.sizeDelta.x / 2 + 40f;
                break;

            case BubbleRotation.Right:
                rotationGameObject[1].SetActive(true);
                positionY = parentPositionY + itemPositionY + itemSizeY / 2 + bubbleIamge.sizeDelta.y / 2;
                positonX = parentPosiotionX + itemPositonX - itemSizeX / 2 - bubbleIamge.sizeDelta.x / 2;
                break;

            case BubbleRotation.TopLeft:
                rotationGameObject[2].SetActive(true);
                // Goes below the element, so the arrow height and half the bubble height are
                // subtracted.
                positionY = parentPositionY + itemPositionY - itemSizeY / 2 - arrowImage.sizeDelta.y - bubbleIamge.sizeDelta.y / 2;
                positonX = parentPosiotionX + itemPositonX + itemSizeX / 2 + bubbleIamge.sizeDelta.x / 2 - itemSizeX + 10f;
                break;

            case BubbleRotation.TopRight:
                // No position is assigned here, so the anchored position stays at (0, 0).
                rotationGameObject[3].SetActive(true);
                break;
        }

        rectTransform.anchoredPosition = new Vector2(positonX, positionY);
        rectTransform.sizeDelta = Vector2.zero;
    }
}
