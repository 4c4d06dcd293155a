using UnityEngine;

public class CollForBomb : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only colliders tagged "Bomb" trigger an explosion, routed through the first ObjectsCtrl
    /// found in the scene.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Bomb")
        {
            
            FindObjectOfType<ObjectsCtrl>().StartCorBoom(other);
        }
    }
}
