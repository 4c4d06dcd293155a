/*
 * Holds one object reference and has an empty collision handler.
 */
using UnityEngine;

public class PlaneDetectCllision : MonoBehaviour 
{
    #region - ПЕРЕМЕННЫЕ -

    public GameObject coll;

    #endregion

    #region - МЕТОДЫ -

        void OnCollisionEnter(Collision collision)
        {
        }

    #endregion
}
