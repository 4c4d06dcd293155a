/*
 * Turns pointer drags into movement of a proxy transform, invGO, which the player's rigidbody then
 * chases. Each physics step, InputUpdate maps the pointer to a centered scale and turns its change
 * since the last sample into a clamped planar force. FixedUpdate moves invGO by that force and
 * pulls rb part way toward it. A move that leaves the play area is undone by restoring the last
 * accepted position. Admins.ads flags gate all of this, and GameController's version picks an
 * elliptical or a rectangular boundary.
 */
using UnityEngine;

public class Control : MonoBehaviour
{
    [SerializeField] [Range(0f, 3f)] private float sensitivity = 1f;
    [SerializeField] [Range(0f, 100f)] private float radius = 1f;
    private bool oldControls;

    public Rigidbody rb;

    public Transform invGO;
    public Transform borderX;
    public Transform borderZ;

    /// <summary>
    /// Squared coordinates of invGO (x, z) and of the two border markers (a, b), used by the
    /// elliptical bounds test.
    /// </summary>
    float x;
    float z;
    float a;
    float b;
    /// <summary>
    /// Last invGO position that passed the bounds check; a rejected step snaps back to it.
    /// </summary>
    Vector3 previousPos;
    Vector3 velocity;

    Vector3 lastMousPos;
    Vector3 force;
    Vector3 forcePrepare;
    Vector3 lastPlanePos;
    Vector3 currentMousePos;
    bool dragged;
    void Start()
    {
        // The bb2 version overrides the inspector sensitivity with 1.
        if (GameController.gameController.version == Vers.bb2) {
            sensitivity = 1;
        }
        force = Vector3.zero;
        currentMousePos = Vector3.zero;
        previousPos = forcePrepare = Vector3.zero;
        // Centers the pointer and scales it so x spans -415 to 415 and y spans -900 to 900; a
        // pointer at three quarters of the width gives (0.75 - 0.5) * 830 = 207.5.
        currentMousePos.x = (Input.mousePosition.x / Screen.width - 0.5f) * 830;
        currentMousePos.y = (Input.mousePosition.y / Screen.height - 0.5f) * 1800;

    }

    void Update()
    {
        // Records the press position every rendered frame, so the drag baseline is set even on
        // frames where no physics step runs.
        if (Input.GetMouseButtonDown(0))
        {
            currentMousePos.x = (Input.mousePosition.x / Screen.width - 0.5f) * 830;
            currentMousePos.y = (Input.mousePosition.y / Screen.height - 0.5f) * 1800;
            lastMousPos = currentMousePos;
        }

    }

    void InputUpdate()
    {
        if (!Admins.ads.lose && !Admins.ads.win && Admins.ads.move)
        {
            currentMousePos.x = (Input.mousePosition.x / Screen.width - 0.5f) * 830;
            currentMousePos.y = (Input.mousePosition.y / Screen.height - 0.5f) * 1800;

            if (Input.GetMouseButtonDown(0))
            {
                lastMousPos = currentMousePos;
            }
            if (Input.GetMouseButton(0))
            {
                forcePrepare = lastMousPos - currentMousePos;
                // The drag delta is current minus last, clamped to ±20 per sample, so a 30-unit
                // move right gives x = 20. Pointer y becomes world z, so z is read from y before y
                // is zeroed, and swapping these lines would lose it.
                forcePrepare.x = Mathf.Clamp(-forcePrepare.x, -20, 20);
                forcePrepare.z = Mathf.Clamp(-forcePrepare.y, -20, 20);
                forcePrepare.y = 0;
                force = forcePrepare;
                // Resetting the baseline makes each sample measure only the movement since the
                // previous step.
                lastMousPos = currentMousePos;
                dragged = true;
            }
        }
    }
    void FixedUpdate()
    {
        if (!Admins.ads.lose && !Admins.ads.win && Admins.ads.move)
        {
            InputUpdate();

            invGO.Translate(force * Time.deltaTime * sensitivity);

            // Moves rb a fraction of the gap toward invGO each step, for example 0.28 of it with a
            // 0.02 s step, which smooths the motion.
            rb.MovePosition(Vector3.Lerp(transform.position, invGO.position, Time.deltaTime * 14));

            // Cleared so each drag sample moves invGO once; without new input invGO stays still.
            force = Vector3.zero;
            if (GameController.gameController.version == Vers.bb1 || GameController.gameController.version == Vers.bb1ControldAndLevels)
            {
                x = invGO.transform.position.x * invGO.transform.position.x;
                z = invGO.transform.position.z * invGO.transform.position.z;

                a = borderX.transform.position.x * borderX.transform.position.x;
                b = borderZ.transform.position.z * borderZ.transform.position.z;


                // Ellipse test with semi-axes at the border markers: with borderX at x = 4 and
                // borderZ at z = 6, the point (2, 3) gives 4/16 + 9/36 = 0.5, which is inside.
                if ((x / a) + (z / b) > 1)
                {
                    invGO.transform.position = previousPos;
                }
            }

            else
            {
                // Other versions use a fixed box: x in [-4, 4] and z in [-10, 5].
                if (invGO.transform.position.z < -10)
                {
                    invGO.transform.position = previousPos;
                }
                if (invGO.transform.position.z > 5)
                {
                    invGO.transform.position = previousPos;
                }
                if (invGO.transform.position.x > 4)
                {
                    invGO.transform.position = previousPos;
                }
                if (invGO.transform.position.x < -4)
                {
                    invGO.transform.position = previousPos;
                }

            }
            // Saved after the checks, so it holds the position accepted this step.
            previousPos = invGO.transform.position;
        }
    }


    void OnTriggerEnter(Collider other)
    {
        // Entering a ringIn trigger stores the player's position as a return point.
        if (other.tag == "ringIn")
        {
            lastPlanePos = transform.position;
        }

    }

    void OnTriggerStay(Collider other)
    {
        // While a ring is touched, invGO is held at that return point, so the rigidbody is pulled
        // back to it.
        if (other.tag == "ring")
        {
            invGO.position = lastPlanePos;
        }
    }
}
