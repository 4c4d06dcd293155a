using UnityEngine;

/// <summary>
/// Blows the bomb up: every moving rigidbody within radius is thrown away from it, then the bomb is
/// removed.
/// </summary>
public class BoomBomb : MonoBehaviour
{
    public float radius;

    public void Boom()
    {
        foreach (Rigidbody rb in FindObjectsOfType<Rigidbody>())
        {
            Vector3 away = rb.transform.position - transform.position;
            if (!rb.isKinematic && away.magnitude < radius)
            {
                rb.AddForce(away.normalized * 10f, ForceMode.Impulse);
            }
        }
        Destroy(gameObject);
    }
}
