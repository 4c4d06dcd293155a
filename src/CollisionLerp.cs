using UnityEngine;

public class CollisionLerp : MonoBehaviour
{
    Vector3 scale;
    // Start is called before the first frame update
    void Start()
    {
        scale = Vector3.one;
    }

    // Update is called once per frame
    void Update()
    {
        // Eases the scale back to 1 each frame. With a factor of deltaTime * 5 it covers roughly
        // 8% of the remaining gap per frame at 60 fps.
        transform.localScale = Vector3.Lerp(transform.localScale, scale, Time.deltaTime * 5);
    }
}
