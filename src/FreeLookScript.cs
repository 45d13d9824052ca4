/*
 * Drags the free-look body with a finger so the camera moves opposite to the drag, converting
 * screen pixels to world units. If the drag ends within 0.2 seconds, it flicks the body with an
 * impulse.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FreeLookScript : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    [SerializeField] Camera MainCamera;
    [SerializeField] GameObject RB;

    float DTime;
    float PixelsPerUnit;

    Vector3 pos;
    Vector2 Delta;
    

    void Start()
    {
        // Screen pixels per world unit, since the orthographic view spans twice orthographicSize
        // vertically. For example, 1080 pixels and size 5 give 108.
        PixelsPerUnit = MainCamera.pixelHeight / (MainCamera.orthographicSize * 2);
    }

    public void OnBeginDrag(PointerEventData data)
    {
        pos = RB.transform.position;
        DTime = Time.time;
    }

    public void OnDrag(PointerEventData data)
    {
        
        // Press position minus current position, so dragging right moves the body left and the
        // scene appears to follow the finger.
        Delta = ( data.pressPosition - data.position) / PixelsPerUnit ;
        RB.transform.position = pos + new Vector3(Delta.x, Delta.y, 0);
    }

    public void OnEndDrag(PointerEventData data)
    {
        pos = RB.transform.position;
        DTime = Time.time - DTime;
       
        // A short drag counts as a flick, and the last drag offset becomes the impulse, scaled by
        // 5.
        if(DTime < 0.2f)
        {
            RB.GetComponent<Rigidbody2D>().AddForce(Delta * 5f, ForceMode2D.Impulse);
        }

    }

}
