/*
 * Scrolls the main texture of the object's first material by changing its offset each frame, after
 * switching that material to the Standard shader. The offset moves opposite to Speed, scaled by
 * frame time.
 */
using UnityEngine;

public class testuv : MonoBehaviour
{
    public Vector2 Speed;

    private float x;
    private float y;
    Material m_material;
    // Use this for initialization
    void Start()
    {
        Shader m_Shader = Shader.Find("Standard");
        m_material = GetComponent<Renderer>().materials[0];
        m_material.shader = m_Shader;

    }

    // Update is called once per frame
    public void Update()
    {
        x = x - Speed.x * Time.deltaTime;
        y = y - Speed.y * Time.deltaTime;
        m_material.SetTextureOffset("_MainTex", new Vector2(x, y));
    }
}
