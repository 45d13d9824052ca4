/*
 * Credits scroll panel that starts below the view when enabled and drifts upward at
 * animation_speed. It pauses while dragged and resumes from where it is released. Once it passes y
 * 1200, it returns the menu to the main panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Swipe : MonoBehaviour, IDragHandler, IEndDragHandler
{
    Vector3 PanelLocation;
    RectTransform rtransform;
    [SerializeField] float animation_speed;
    [SerializeField] GameObject Levels;
    [SerializeField] GameObject MainPanel;
    [SerializeField] GameObject Credits;
    [SerializeField] GameObject Credits_ex;

    bool animating;

    // Update is called once per frame
    void Update()
    {
        if (animating)
        {
            rtransform.anchoredPosition += new Vector2(0, animation_speed * Time.deltaTime);
            // Tracked while animating so a drag starts from the panel's current position.
            PanelLocation = rtransform.anchoredPosition;
        }

        if(rtransform.anchoredPosition.y > 1200)
        {
            Levels.SetActive(false);
            MainPanel.SetActive(true);
            Credits.SetActive(false);
            Credits_ex.SetActive(false);
        }
    }


    public void OnDrag(PointerEventData data)
    {
        animating = false;
        // Press y minus current y, so moving the finger up gives a negative difference, which
        // raises the panel.
        float difference = data.pressPosition.y - data.position.y;
        // The offset is measured from the position when the drag began, so the panel follows the
        // finger pixel for pixel.
        rtransform.anchoredPosition = PanelLocation - new Vector3(0, difference, 0);

    }

    public void OnEndDrag(PointerEventData data)
    {
        animating = true;
        PanelLocation = rtransform.anchoredPosition;

    }

    private void OnEnable()
    {
        animating = true;
        rtransform = GetComponent<RectTransform>();
        // Places the panel at y -915 each time it opens.
        rtransform.anchoredPosition = new Vector2(rtransform.anchoredPosition.x, -915);
        PanelLocation = rtransform.anchoredPosition;
    }
}
