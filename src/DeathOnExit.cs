/*
 * In the bb1Closed version, an object tagged PlayerInside that leaves this trigger is moved to
 * bottomPoint's position.
 */
using UnityEngine;

public class DeathOnExit : MonoBehaviour
{
    public Transform bottomPoint;
    void Start()
    {
        Debug.LogError("aaaaa");
    }
    void Update()
    {
    }

    void OnTriggerExit(Collider other) {
        if (GameController.gameController.version == Vers.bb1Closed && other.tag == "PlayerInside") {
            other.transform.position = bottomPoint.position;
        }
    }
}
