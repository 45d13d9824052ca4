/*
 * Each frame, moves this object by a per-axis fraction of the tracked object's movement. For
 * example, an effect of 0.5 moves it 1 unit when the target moves 2.
 */
using UnityEngine;

public class ParallaxEffect : MonoBehaviour
{
    [SerializeField] GameObject obj;

    [Range(0.0f, 1.0f)]
    public float parallax_effect_x;
    [Range(0.0f, 1.0f)]
    public float parallax_effect_y;
    Vector3 d_pos;
    Vector3 l_pos;



    void Start()
    {
        if(obj!= null) l_pos = obj.transform.position;
    }

    void Update()
    {
        if(obj != null)
        {
            d_pos = obj.transform.position - l_pos;
            transform.position += new Vector3(d_pos.x * parallax_effect_x, d_pos.y * parallax_effect_y, 0);
            // Stored after moving so the next frame uses only the new movement.
            l_pos = obj.transform.position;
        }
    }
    
}
