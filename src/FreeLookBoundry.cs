/*
 * Clamps this object's position so an orthographic camera's view stays inside a polygon boundary.
 * Start shrinks the boundary by half the view size, and Update pushes the position back to the
 * nearest allowed edge each frame.
 */
using UnityEngine;

public class FreeLookBoundry : MonoBehaviour
{
    [SerializeField] PolygonCollider2D Boundry;
    [SerializeField] Camera MainCam;
    float HalfHeight;
    float HalfWidth;
    /// <summary>
    /// Holds, in order, the minimum x, maximum x, minimum y and maximum y allowed for the view
    /// center.
    /// </summary>
    float[] BoundryPoints = new float[4];

    void Start()
    {
        // For an orthographic camera, orthographicSize is half the view height, and multiplying it
        // by aspect gives half the width.
        HalfHeight = MainCam.orthographicSize;
        HalfWidth = MainCam.orthographicSize * MainCam.aspect;

        // Point 0 is taken as the top-left corner and point 2 as the bottom-right. For example,
        // corners (-50, 20) and (50, -20) with half sizes 10 and 5 give x in [-40, 40] and y in
        // [-15, 15].
        BoundryPoints[0] = Boundry.points[0].x + HalfWidth;
        BoundryPoints[1] = Boundry.points[2].x - HalfWidth;
        BoundryPoints[2] = Boundry.points[2].y + HalfHeight;
        BoundryPoints[3] = Boundry.points[0].y - HalfHeight;


    }

    void Update()
    {
        
        if (transform.position.y > BoundryPoints[3])
        {
            transform.position = new Vector3(transform.position.x, BoundryPoints[3], transform.position.z);
        }

        if (transform.position.y < BoundryPoints[2])
        {
            transform.position = new Vector3(transform.position.x, BoundryPoints[2], transform.position.z);
        }

        if (transform.position.x > BoundryPoints[1])
        {
            transform.position = new Vector3(BoundryPoints[1], transform.position.y, transform.position.z);
        }

        if (transform.position.x < BoundryPoints[0])
        {
            transform.position = new Vector3(BoundryPoints[0], transform.position.y, transform.position.z);
        }
    }
}
