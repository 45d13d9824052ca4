/*
 * Vertically draggable level grid, clamped between minus and plus half of its content height. On
 * enable it measures the grid, starts at the lower limit and scales drag distance from screen
 * pixels to a 1080-pixel reference height.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Swipe1 : MonoBehaviour, IDragHandler, IEndDragHandler
{
    Vector3 PanelLocation;
    RectTransform rtransform;

    float cellheight;
    int rows;
    float boundry;

    public Camera cam;
    float Multiplyer;


    private void OnEnable()
    {
        rtransform = GetComponent<RectTransform>();
        PanelLocation = rtransform.anchoredPosition;

        cellheight = GetComponent<GridLayoutGroup>().cellSize.y + GetComponent<GridLayoutGroup>().spacing.y;
        // Five cells per row, with integer division. For example, 16 children give (16 - 1) / 5 =
        // 3 rows.
        rows = (transform.childCount - 1) / 5;
        // For example, 3 rows of 200-unit cells with 20 spacing give a limit of 330.
        boundry = rows * cellheight / 2;

        rtransform.anchoredPosition = new Vector3(0, -boundry, 0);
        PanelLocation = rtransform.anchoredPosition;

        Multiplyer = cam.pixelHeight / 1080f;

    }


    public void OnDrag(PointerEventData data)
    {

        float difference = data.pressPosition.y - data.position.y;
        // Converts screen pixels to reference units. On a 2160-pixel screen Multiplyer is 2, which
        // halves the offset.
        difference = difference / Multiplyer;
        rtransform.anchoredPosition = PanelLocation - new Vector3(0, difference, 0);


        if (rtransform.anchoredPosition.y > boundry) rtransform.anchoredPosition = new Vector3(rtransform.anchoredPosition.x, boundry, 0);
        if (rtransform.anchoredPosition.y < -boundry) rtransform.anchoredPosition = new Vector3(rtransform.anchoredPosition.x, -boundry, 0);

    }

    public void OnEndDrag(PointerEventData data)
    {
        // Saves the release position so the next drag continues from it.
        PanelLocation = rtransform.anchoredPosition;

    }
}
