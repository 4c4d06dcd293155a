/*
 * Each frame moves the material's _MidColor and the object's scale a deltaTime fraction closer to
 * black and zero, so the cube darkens and shrinks.
 */
using UnityEngine;


public class CubeScaller : MonoBehaviour
{
    MeshRenderer mr;
    void Start()
    {
        mr = GetComponent<MeshRenderer>();

        Debug.LogError("bbbb");

    }

    // Update is called once per frame
    void Update()
    {
        mr.material.SetColor("_MidColor", Color.Lerp(mr.material.GetColor("_MidColor")   , Color.black, Time.deltaTime));

        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime);
    }
}
