/*
 * Drives the rigidbody taken from li along the child transforms of li.pointsParent, as a looping
 * waypoint path, while Admins.ads.detonatorRun is set. GetPoints must run first, since until it
 * assigns rb, Update and FixedUpdate do nothing.
 */
using UnityEngine;



public class DetonatorControl : MonoBehaviour

{

    GameObject pointsParent;

    public LevelInfo li;

    public Transform[] points;

    public Rigidbody rb;

    Vector3 direction;
    Vector3 directionCurr;

    /// <summary>
    /// GetComponentsInChildren includes pointsParent's own transform at index 0, so the path starts
    /// and wraps at 1.
    /// </summary>
    public int pointIndex = 1;

    void Start()

    {

    }
    public void GetPoints()

    {
        pointsParent = li.pointsParent;

        points = pointsParent.transform.GetComponentsInChildren<Transform>();
        rb = li.rb;

        var dir = points[pointIndex].transform.position - rb.transform.position;

        direction = dir / dir.magnitude;
        direction = direction.normalized;
        directionCurr = direction;

    }

    // Update is called once per frame

    void Update()

    {

        if (rb != null && Admins.ads.detonatorRun == true)

        {

            var dir = points[pointIndex].transform.position - rb.transform.position;

            direction = dir / dir.magnitude;
            direction = direction.normalized;

            // Within 0.7 units of a waypoint the target advances; past the last one it returns to
            // the first child.
            if (Vector3.Distance(rb.transform.position, points[pointIndex].transform.position) < 0.7f)

            {

                pointIndex++;

                if (pointIndex > points.Length - 1)

                    pointIndex = 1;

            }

            // Eases the heading toward the target by deltaTime * 3 per frame, so turns are
            // gradual.
            directionCurr = Vector3.Lerp(directionCurr, direction, Time.deltaTime * 3);
            Debug.Log(directionCurr.magnitude - direction.magnitude);

        }

    }



    private void FixedUpdate()

    {

        if (rb != null && Admins.ads.detonatorRun == true)

        {

            // Pushes along the eased heading and then caps the speed at 1.
            rb.AddForce(directionCurr * 100);
            if (rb.velocity.magnitude > 1)
            {
                rb.velocity = Vector3.ClampMagnitude(rb.velocity, 1);
            }

        }

    }

}
