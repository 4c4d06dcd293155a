/*
 * While Admins.ads.pulse is set, gives the object a transparent copy of its own mesh that grows
 * toward a target scale, fades, snaps back and repeats. Start picks the target scale, a maximum
 * radius and the material from the mesh name, then builds the copy. Objects not tagged power also
 * get a bigSphere clone at zero scale. Once the object has moved more than one unit from its
 * start, Update swings that clone between zero and maxRadius.
 */
using UnityEngine;

public class Pulse : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 vectorOne;
    private Vector3 scale;
    
    private Vector3 scaleOfMesh;

    public GameObject bigSphere;
    public GameObject bigSphereGo;

    public GameObject transparentGo;
    public GameObject transparent;

    private Mesh meshOfParent;
    
    bool moved= false;

    private float radius;

    private Vector3 radiusVector;

    private Vector3 scaleOfPulse;

    private float maxRadius;

    private MeshRenderer mr;
    private Material mat;

    private bool massSet = false;

    bool blastSphere = true;
    // Start is called before the first frame update
    void Start()
    {
        if (Admins.ads.pulse)
        {
            vectorOne = Vector3.one;
            startPos = transform.position;

            if (gameObject.tag != "power")
            {
                scale = bigSphere.transform.localScale;
                bigSphereGo = Instantiate(bigSphere, transform);
                Debug.LogError("123");
                bigSphereGo.transform.localScale = Vector3.zero;

            }

            string meshName;

            // power objects carry their mesh on the first child.
            if (gameObject.tag != "power")
            {
                meshName = GetComponent<MeshFilter>().mesh.name;
            }
            else
            {
                meshName = transform.GetChild(0).GetComponent<MeshFilter>().mesh.name;
            }
            // Reading .mesh adds Unity's " Instance" suffix, which these names include. An
            // unmatched name leaves scaleOfMesh at zero, so the copy shrinks instead.
            if (meshName == "Объект_Куб Instance")
            {
                scaleOfMesh = vectorOne * 1.55f;
                maxRadius = 1.5f;
                mat = Admins.ads.bombTransparent;
            }

            else if (meshName == "1 Instance")
            {
                maxRadius = 1.2f; 
                scaleOfMesh = vectorOne * 1.54f;
                mat = Admins.ads.bombTransparent;
            }

            else if (meshName == "Объект_Пирамида Instance")
            {
                maxRadius = 3f; 
                scaleOfMesh = vectorOne * 1.8f;
                mat = Admins.ads.bombTransparent;
            }

            else if (meshName == "Lightning Instance")
            {
                maxRadius = 3f; 
                scaleOfMesh = vectorOne * 1.5f;
                Debug.Log("Detonator");
                // This mesh gets no blast sphere.
                blastSphere=false;
                mat = Admins.ads.detorMaterial;
            }

            else
            {
                maxRadius = 1f;
            }
            InstantiateTransparent();

        }
        
    }

    void InstantiateTransparent()
    {
        Debug.LogError("999");
        if(gameObject.tag != "power") 
        {
            meshOfParent = transform.GetComponent<MeshFilter>().mesh;
            
        }
        else
        {
            meshOfParent = transform.GetChild(0).GetComponent<MeshFilter>().mesh;
        }
        
        // The empty object is cloned and the clone is used, so the first is destroyed.
        transparentGo = new GameObject();
        transparent = Instantiate(transparentGo, transform);
        Destroy(transparentGo);
        transparent.name = "PulseVisual";
        // The copy shares the mesh instance read from this object's MeshFilter.
        transparent.AddComponent<MeshFilter>().mesh = meshOfParent;
        mr = transparent.AddComponent<MeshRenderer>();
        mr.material = mat;
        mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Admins.ads.pulse)
        {
            if (Vector3.Distance(startPos, transform.position) > 1.0f)
            {
                moved = true;
            }

            // A factor of 2·deltaTime closes about 3 percent of the gap per frame at 60 fps.
            // Within 0.05 of the target, the copy snaps back to scale one and starts over.
            transparent.transform.localScale = Vector3.Lerp(transparent.transform.localScale, scaleOfMesh,
                Time.deltaTime * 2.0f);
            if (Mathf.Abs(transparent.transform.localScale.x - scaleOfMesh.x) < 0.05f)
            {
                transparent.transform.localScale = vectorOne;
            }

            // Transparency is the remaining gap minus 0.07. With a target of 1.55, scale 1.0 gives
            // 0.48 and scale 1.5 gives -0.02. Reading mr.material gives this renderer its own
            // material copy.
            mr.material.SetFloat("_Transparency", Mathf.Abs(transparent.transform.localScale.x - scaleOfMesh.x) - 0.07f);

            
            
            // moved is never cleared, so pulsing continues after the first move. The mass is set
            // to 50 only once.
            if (moved && blastSphere)
            {
                if (!massSet)
                {
                    gameObject.GetComponent<Rigidbody>().mass = 50f;
                    massSet = true;
                }
                // Radius swings between 0 and maxRadius; with maxRadius 3 at speed 3 one full swing
                // takes 2 seconds.
                radius = Mathf.PingPong(Time.time * 3.0f, maxRadius);

                // With maxRadius 1.5 the sphere grows from 0 to 1.5 in 0.5 s and shrinks back over
                // the next 0.5 s.
                radiusVector.x = radiusVector.y = radiusVector.z = radius;

                bigSphereGo.transform.localScale = radiusVector;

            }
        }
    }
}
