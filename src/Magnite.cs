/*
 * Pulls objects tagged Player or power toward a point half a unit below this trigger's center
 * while they stay inside it. Setting RangeActive reruns Start. Start then either switches to the
 * wider powered scale, with particles, a flashing fever object and a timed shutoff, or restores
 * the normal scale. Init caches player rigidbodies so the per-frame pull can skip GetComponent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Magnite : MonoBehaviour 
{
    public GameObject ps;
    public GameObject fever;
    private bool rangeActive;
    public bool RangeActive
    {
        get => rangeActive;
        set
        {
            rangeActive = value;
            Start();
        }
    }

    private Dictionary<GameObject, Rigidbody> rbDictionary = new Dictionary<GameObject, Rigidbody>();
    /// <summary>
    /// Only x and z differ between the two scales: 1.3 normally against 1.9 powered, about 46
    /// percent wider.
    /// </summary>
    private Vector3 rangeNormal = new Vector3(1.3f, 0.09f, 1.3f);
    private Vector3 rangePower = new Vector3(1.9f, 0.09f,1.9f);
    
    private void Start()
    {
        Debug.LogError("测试");
        
        if (rangeActive)
        {
            transform.localScale = rangePower;
            ps.SetActive(true);
            StartCoroutine(rangeOff());
            StartCoroutine(feverSystem());
        }
        else
        {
            transform.localScale = rangeNormal;
            ps.SetActive(false);
        }
    }

    /// <summary>
    /// Flashes fever on for 0.1 s, then 0.03 s, then 1.3 s, with gaps of 0.01 s and 0.1 s, about
    /// 1.54 s in all.
    /// </summary>
    private IEnumerator feverSystem()
    {
        fever.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        fever.SetActive(false);
        
        yield return new WaitForSeconds(0.01f);
        fever.SetActive(true);
        yield return new WaitForSeconds(0.03f);
        fever.SetActive(false);
        
        yield return new WaitForSeconds(0.1f);
        fever.SetActive(true);
        yield return new WaitForSeconds(1.3f);
        fever.SetActive(false);
        
    }
    
    /// <summary>
    /// After 2.7 s the particles stop looping and die out. 1.5 s later RangeActive is cleared, and
    /// its setter shrinks the trigger back.
    /// </summary>
    private IEnumerator rangeOff()
    {
        yield return new WaitForSeconds(2.7f);
        ps.GetComponent<ParticleSystem>().loop = false;
        ps.transform.GetChild(0).GetComponent<ParticleSystem>().loop = false;
        yield return new WaitForSeconds(1.5f);
        RangeActive = false;
    }

    /// <summary>
    /// Call this once, because Dictionary.Add throws on a key already present. Players are made
    /// kinematic here, so forces affect them only after something else turns that off.
    /// </summary>
    public void Init()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < players.Length; i++)
        {
            rbDictionary.Add(players[i], players[i].GetComponent<Rigidbody>());
            rbDictionary[players[i]].isKinematic = true;
        }
        GameObject bomb = GameObject.FindWithTag("power");
        if (bomb != null)
        {
            rbDictionary.Add(bomb, bomb.GetComponent<Rigidbody>());
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Player" || other.tag == "power" )
        { 
            Rigidbody rb;
            if (!rbDictionary.TryGetValue(other.gameObject, out rb))
            {
                rb = other.GetComponent<Rigidbody>();
            }
            else
            {
                rb = rbDictionary[other.gameObject];
            }
            
            Vector3 target = new Vector3(transform.position.x, transform.position.y - .5f, transform.position.z);
            
            // Dividing by the magnitude gives a unit vector, so the pull is the same at any
            // distance.
            Vector3 direction = (target - other.transform.position) / (target - other.transform.position).magnitude;
            
            // The bomb gets a mass-dependent force of 5. Players get a mass-independent
            // acceleration of 70, or 170 while the powered range is active.
            if (other.tag == "power")
            {
                rb.AddForce(direction * 5f, ForceMode.Force);
            }
            else
            {
                if (!rangeActive)
                {
                    rb.AddForce(direction * 70f, ForceMode.Acceleration);   
                }
                else
                {
                    rb.AddForce(direction * 170f, ForceMode.Acceleration);
                }
            }
        }
    }
}
