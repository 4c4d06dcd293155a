/*
 * Runs the revive offer window. ShowAd opens it and starts a 4-second countdown that ends the
 * round through LevelBased.PMSStarter. The player can instead decline, spend a stored premium
 * revive or watch a video, and each of these stops the countdown first. Reviving clears the lose
 * flag and removes the bombs, either exploding or destroying them depending on the game version.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Rewive : MonoBehaviour
{
    public GameObject rewiveWindow;

    public GameObject buyRevive;
    public GameObject useRevive;

    public Text txt;
   

    private LevelBased lb;

    Coroutine countdown;

    private void Start()
    {
        lb = FindObjectOfType<LevelBased>();
        UpdateReviveBttn();

        // Relabels the text under the seventh child, hides the second child and moves four
        // children to x 400.
        rewiveWindow.transform.GetChild(6).GetChild(0).GetComponent<Text>().text = "关闭";

        rewiveWindow.transform.GetChild(1).gameObject.SetActive(false);
            
        rewiveWindow.transform.GetChild(0).localPosition = new Vector3(400, 0, 0);
        rewiveWindow.transform.GetChild(3).localPosition = new Vector3(400, 0, 0);
        rewiveWindow.transform.GetChild(4).localPosition = new Vector3(400, 0, 0);
        rewiveWindow.transform.GetChild(5).localPosition = new Vector3(400, 59, 0);
    }

    public void UpdateReviveBttn()
    {
        // The use button and its counter show only when at least one premium revive is stored.
        if(PlayerPrefs.GetInt("premiumRevive") > 0)
        {
            buyRevive.SetActive(false);
            useRevive.SetActive(true);
            txt.text = PlayerPrefs.GetInt("premiumRevive").ToString();
        }
        else
        {
            buyRevive.SetActive(true);
            useRevive.SetActive(false);
        }
    }
    public void ShowAd()
    {

        rewiveWindow.SetActive(true);
        countdown = StartCoroutine(RewTime());
    }
    
    
    public void Lose()
    {
        // Lose, UseRevivePremium and ShowAndRevive stop countdown, so ShowAd must have run first.
        StopCoroutine(countdown);

        rewiveWindow.SetActive(false);

        lb.PMSStarter();
    }

    public void BuyRevive()
    {
        AdsManager.instance.BuyRevives();
    }
    public void UseRevivePremium()
    {
        StopCoroutine(countdown);
        rewiveWindow.SetActive(false);
        // Spends one stored revive, so 2 becomes 1.
        PlayerPrefs.SetInt("premiumRevive",  PlayerPrefs.GetInt("premiumRevive") - 1);
        Admins.ads.lose = false;
        // In bb1ControldAndLevels or the default version, each BoomBomb is set off through Boom.
        // Otherwise all Bomb-tagged objects are destroyed.
        if (GameController.gameController.version == Vers.bb1ControldAndLevels || GameController.gameController.version == default(Vers))
        {
            BoomBomb[] boombombs = FindObjectsOfType<BoomBomb>();


            foreach (var boombomb in boombombs)
            {
                boombomb.Boom();
            }
        }
        else
        {
            GameObject[] objs = GameObject.FindGameObjectsWithTag("Bomb");

            foreach (var obj in objs)
            {
                Destroy(obj);
            }
        }
    } 
    public void ShowAndRevive()
    {
        StopCoroutine(countdown);
        rewiveWindow.SetActive(false);
        // Clears bombs as UseRevivePremium does, but the revive is paid for with a video instead
        // of a stored revive.
        AdsManager.instance.ShowVideo(null);
        Admins.ads.lose = false;
        if (GameController.gameController.version == Vers.bb1ControldAndLevels || GameController.gameController.version == default(Vers))
        {
            BoomBomb[] boombombs = FindObjectsOfType<BoomBomb>();


            foreach (var boombomb in boombombs)
            {
                boombomb.Boom();
            }
        }
        else
        {
            GameObject[] objs = GameObject.FindGameObjectsWithTag("Bomb");

            foreach (var obj in objs)
            {
                Destroy(obj);
            }
        }
    }

    /// <summary>
    /// Plays the animation, then closes the window and ends the round unless a button stopped this
    /// within 4 seconds.
    /// </summary>
    IEnumerator RewTime()
    {
        GetComponent<Animation>().Play();
        yield return new WaitForSeconds(4);
        rewiveWindow.SetActive(false);
        lb.PMSStarter();
    }
}
