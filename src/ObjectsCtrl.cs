/*
 * Switches objects between LayerOnEnter and LayerOnExit, by tag, as they enter and leave this
 * trigger zone. In the bb1Closed version it also collects the parents of change-tagged colliders,
 * counts, shrinks and retags them, and starts the win once no Player-tagged object remains.
 * StartCorBoom hands it a bomb. After a delay the bomb is destroyed, and unless the round is
 * already decided, each collected object is blown upward and marked lost before
 * LevelBased.PMSStarter runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectsCtrl : MonoBehaviour 
{
    public int LayerOnEnter;

    public int LayerOnExit;

    private LevelBased lb;

    // ReSharper disable once InconsistentNaming
    private List<GameObject> objs;

    private bool closed;

    private GameObject bomb;

    private Vector3 scaleMinus;

    public LevelInfo li;
    public GameObject boom;

    private bool startKinematic;

    private void Start()
    {
        // Collection only happens when closed, so in other versions objs stays empty and the blast
        // launches nothing.
        if(GameController.gameController.version == Vers.bb1Closed)
        {
            closed = true;
        }
        else
        {
            closed = false;
        }
        objs = new List<GameObject>();
        
        lb = FindObjectOfType<LevelBased>();
        
        scaleMinus = new Vector3(0.02f, 0.02f, 0.02f);
    }
    private void Update()
    {

    }

    private IEnumerator BombBoom()
    {
        yield return new WaitForSeconds(1.0f);
        Destroy(bomb);

        // The win and lose checks keep the blast from overriding an outcome already reached.
        // Setting lose here also stops further collection.
        if (!Admins.ads.win && !Admins.ads.lose)
        {
            Admins.ads.lose = true;
            foreach (var obj in objs)
            {
                
                obj.GetComponent<Rigidbody>().AddForce(Vector3.up * 25.0f, ForceMode.Impulse);

                // The Destoyed tag keeps these objects out of collection and stops OnTriggerExit
                // from resetting their layer.
                obj.layer = 27;
                obj.tag = "Destoyed";
                obj.AddComponent<CubeScaller>();
            }    
        }
        
        yield return new WaitForSeconds(1.0f);

        lb.PMSStarter();
    }

    public void StartCorBoom(Collider other)
    {
        other.gameObject.layer = LayerOnEnter;
        
        bomb = other.gameObject;
        
        StartCoroutine(BombBoom());
    }
    private void OnTriggerEnter(Collider other)
    {
        // A change-tagged child stands for its parent. Parents already tagged PlayerInside or
        // Destoyed are skipped, so each is counted once. A Bomb-tagged parent keeps its tag, so
        // this check does not exclude it.
        if (closed && other.tag == "change" && other.transform.parent.tag != "PlayerInside" && other.transform.parent.tag != "Destoyed" && !Admins.ads.lose)
        {
            lb.CubeAdd();
            
            objs.Add(other.transform.parent.gameObject);
            
            // Keeps at most 120. When the 121st arrives, the oldest is destroyed and removed,
            // leaving 120.
            if(objs.Count > 120)
            {
                Destroy(objs[0].gameObject);
                
                objs.RemoveAt(0);
            }

            other.transform.parent.localScale *= 0.88f;
            
            if (other.transform.parent.tag != "Bomb")
            {
                other.transform.parent.tag= "PlayerInside";
            }
            
            other.transform.parent.gameObject.layer = LayerOnEnter;

            if (GameObject.FindWithTag("Player") == null)
            {
                lb.WinStart();
            }
        }

        // A power object sets off the blast here and then also takes its layer branch below.
        if (other.tag == "power")
        {
            lb.BombBang();
        }

        if (other.gameObject.tag == "change")
        {

            other.transform.parent.gameObject.layer = LayerOnEnter;
            if (li.bigLevel)
            {
                other.transform.parent.GetComponent<Rigidbody>().isKinematic = false;
            }

            other.transform.parent.GetComponent<Rigidbody>().isKinematic = false;
        }
        else if (other.gameObject.tag == "Bomb")
        {
            if (!closed)
            {
                // In bb1ControldAndLevels or the enum's default version, a bomb only changes
                // layer. In other versions it is also unparented and made non-kinematic so it
                // moves on its own.
                if (GameController.gameController.version == Vers.bb1ControldAndLevels ||
                    GameController.gameController.version == default(Vers))
                {
                    other.gameObject.layer = LayerOnEnter;
                }
                else
                {
                    other.gameObject.layer = LayerOnEnter;
                    other.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                    other.gameObject.transform.SetParent(null);
                }
            }
        }
        else if (other.gameObject.tag == "Player")
        {
            // A Player with children keeps its layer on both entry and exit.
            if (other.transform.childCount == 0)
            {
                other.gameObject.layer = LayerOnEnter;
            }
        }
        else if(other.gameObject.tag == "coin")
        {
            other.gameObject.layer = LayerOnEnter;
        }
        else if (other.gameObject.tag == "power") 
        {
            // Entry sets layer 19 and clears detonatorRun. Exit restores layer 18 and sets the
            // flag again, so the flag tracks whether the power object is outside the zone.
            other.gameObject.layer = 19;
            Admins.ads.detonatorRun = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "change")
        {
            if(other.transform.parent.tag != "Destoyed")
            {
                other.transform.parent.gameObject.layer = LayerOnExit;
            }
            
        }
        else if(other.gameObject.tag == "Bomb")
        {
            other.gameObject.layer = LayerOnExit;
        }
        else if (other.gameObject.tag == "Player")
        {
            if (other.transform.childCount == 0)
            {
                other.gameObject.layer = LayerOnExit;
            }
        }
        else if(other.gameObject.tag == "coin" )
        {
            other.gameObject.layer = LayerOnExit;
        }
        else if (other.gameObject.tag == "power")
        {
            other.gameObject.layer = 18;
            Admins.ads.detonatorRun = true;
        }
    }
}
