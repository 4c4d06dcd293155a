/*
 * Runs one level scene as a singleton (ads, set in Awake): it switches between start UI and
 * gameplay, paints tagged blocks and moves the player between levels. Progress lives both in
 * PlayerPrefs keys ("fakeLevel2", "fakelevel", "level", "scene", "scene2", "plusScene") and in the
 * static LevelBased.level. RestartNext, RestartPrev and RestartNext2 update these keys and then
 * reload a scene, and the next Start reads the static isMenu they leave behind. The static arr
 * carries block colour indices across reloads until a scene boundary or a lost level clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Admins : MonoBehaviour
{
    public GameObject rgpd;
    [Header("ColorBlock Settings")]
    public Material[] blocksMaterial;
    public Material bombTransparent;
    public Material detorMaterial;
    public Color diffuseMaterialColor;
    public Color semishadowMaterialColor;
    public Color specularMaterialColor;
    public Color diffuseMaterialColor2;
    public Color semishadowMaterialColor2;
    public Color specularMaterialColor2;
    public Color diffuseMaterialColor3;
    public Color semishadowMaterialColor3;
    public Color specularMaterialColor3;
    [Header("other")]
    public GameObject plusScore;
    [Header("other")]
    public GameObject canvas;
    public GameObject startUI;
    public GameObject bg;

    /// <summary>
    /// Static, so it survives scene reloads. When true, the next Start shows the start UI.
    /// RestartLose and the RestartNext family set it to false, so the reload goes straight into
    /// play, except in build index 3.
    /// </summary>
    private static bool isMenu=true;
    public float shininess = 1;
    public float ambient = 1;
    public float global = 1;

    public Transform pages;
    public Transform firstPage;
    public Transform secondPage;
    public Transform thirdPage;
    public GameObject menu;
    public GameObject game;
    Transform posPage;

    public GameObject rightArrow;
    public GameObject leftArrow;

    /// <summary>
    /// Page index, kept between 1 and 3 by PageRight and PageLeft.
    /// </summary>
    int page=1;

    /// <summary>
    /// Set in every Awake, so it points at the most recently woken instance.
    /// </summary>
    public static Admins ads;

    public bool lose;
    public bool win;
    public bool move;

    public GameObject loseUI, nextUI;

    public bool sound;
    public bool vibro;

    public bool detonatorRun;
    public ShopSystem ss;
    /// <summary>
    /// Either 0 or 1. Start sets it only from whether the key exists, not from its value. It is
    /// added to level / 9 when the scene number is worked out.
    /// </summary>
    int plusScene;
    public bool newUpdate;
    public Image loadImg;
    public GameObject loadScreen;
    [HideInInspector]
    public bool pulse;

    public GameObject holeApart;
    public GameObject holeClosed;
    public Text crystalsTxt;

    /// <summary>
    /// Holds one material index (0 to 2) per "Player"-tagged block, in FindGameObjectsWithTag
    /// order.
    /// </summary>
    public static int[] arr;
    public AudioSource asource;


    /// <summary>
    /// Caches the Android current activity object through UnityPlayer.
    /// </summary>
    private void Awake()
    {
        ads = this;
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
    private AndroidJavaClass jc;

    private AndroidJavaObject jo;
    void Start()
    {
        // Outside the "Maps" scene, version bb1Closed shows the closed hole and turns pulse off.
        // Any other version leaves both hole objects as they are and turns pulse on.
        if (!(SceneManager.GetActiveScene().name == "Maps"))
        {


            if (GameController.gameController.version == Vers.bb1Closed)
            {
                holeClosed.SetActive(true);
                holeApart.SetActive(false);
            }
            if (GameController.gameController.version == Vers.bb1Closed)
            {
                pulse = false;
            }
            else
            {
                pulse = true;
            }
        }
        // Seeds the counter at 1, so the "fakeLevel2 - 1 == studyCount" test in the RestartNext
        // family fires after studyCount advances. Example: with studyCount 3, three RestartNext
        // calls take it from 1 to 4, and 4 - 1 == 3 starts the switch.
        if (!PlayerPrefs.HasKey("fakeLevel2"))
        {
            PlayerPrefs.SetInt("fakeLevel2", 1);
        }
        ss.CheckToBuy();
        if (!PlayerPrefs.HasKey("plusScene"))
        {
            plusScene = 0;
        }
        else
        {
            plusScene = 1;
        }

        detonatorRun = true;
        posPage = firstPage;
        Application.targetFrameRate = 60;
       // GetInt returns 0 when "crystals" has never been stored.
       if (SceneManager.GetActiveScene().buildIndex==3)
        {
            crystalsTxt.text = PlayerPrefs.GetInt("crystals").ToString();
        }
       
        


        // Only a reload with isMenu false, outside build index 3, skips the start screen and
        // enters play through SetMenu. Every other case shows the start UI and the cross promo.
        if (isMenu == false)
        {
            if (SceneManager.GetActiveScene().buildIndex != 3)
            {
                SetMenu();
                
            }
            else
            {
                StartUISEt(true);
                VoodooSauce.ShowCrossPromo(null,null);
            }
        }
        else
        {
            StartUISEt(true);
           VoodooSauce.ShowCrossPromo(null,null);

        }


       // The callback may arrive after Start has returned. rgpd is destroyed only when GDPR is
       // reported as not applicable.
       VoodooSauce.RequestGdprApplicability((bool isApplicable) =>

        {
            if (!isApplicable)

            {              
                Destroy(rgpd);
            }

        });
        // Removes the child at index 5 of the object named "Settings". AdsManager.Hide deactivates
        // the same child.
        if(GameObject.Find("Settings").transform.GetChild(5) != null)
        {
            Destroy(GameObject.Find("Settings").transform.GetChild(5).gameObject);
        }

    }
    /// <summary>
    /// Places a score marker under the canvas with y reset to 0. Its x is shifted by a whole number
    /// from -20 to 19, because the int overload of Random.Range excludes its upper bound.
    /// </summary>
    public void SpawnOne()
    {
        GameObject scoreBall = Instantiate(plusScore, canvas.transform);
        float randomSpawnX = UnityEngine.Random.Range(-20, 20);
        scoreBall.transform.localPosition = new Vector2(scoreBall.transform.localPosition.x + randomSpawnX, 0);
    }

    /// <summary>
    /// Puts the same material on every "Player"-tagged block, without touching arr.
    /// </summary>
    public void SetMaterialParametrs(Material col)
    {
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject block in blocks)
        {
            block.GetComponent<MeshRenderer>().material = col;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
           SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

        if (Input.GetKeyDown(KeyCode.P))
            SpawnOne();
        if (Input.GetKeyDown(KeyCode.L))
            asource.Play();
        if(Input.GetKeyDown(KeyCode.C))
            SceneManager.LoadScene(0);
        if (Input.GetKeyDown(KeyCode.H))
        {
            PlayerPrefs.SetInt("fakeLevel2", 120);
            PlayerPrefs.SetInt("fakelevel", 120);
            PlayerPrefs.SetInt("level", 110);
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            RestartNext();
            // LoadScene takes effect on the next frame, so clearing arr after RestartNext still
            // reaches the new scene's painting.
            arr = null;
        }
        if (Input.GetKeyDown(KeyCode.I))
        {
            Debug.Log("WORLD: "+ PlayerPrefs.GetInt("world")+  " fakeLevel: "+ PlayerPrefs.GetInt("fakelevel") + " level " + PlayerPrefs.GetInt("level") );
        }
    }
    
    /// <summary>
    /// With paintRandom false, every block always gets a new colour. With true, the saved arr is
    /// reused whenever it covers all the blocks.
    /// </summary>
    public void SetMaterialParametrs(bool paintRandom)
    {
       // Any failure, such as a block without a MeshRenderer, is only logged, and the blocks after it
       // keep their old material.
       try

        {
            GameObject[] blocks = GameObject.FindGameObjectsWithTag("Player");
            // A fresh colour index per block is drawn when no saved layout exists, it holds fewer
            // indices than there are blocks, or a repaint is forced. Otherwise the saved indices are
            // reused in FindGameObjectsWithTag order, so colours hold across reloads only while that
            // order stays the same.
            if (paintRandom == false || arr ==null || arr.Length < blocks.Length)
            {
                arr = new int[blocks.Length];
                int indArr = 0;
                foreach (GameObject block in blocks)
                {
                    // Random.Range with ints excludes the upper bound, so the index is 0, 1 or 2
                    // and blocksMaterial needs at least three entries.
                    int rand = UnityEngine.Random.Range(0, 3);
                    arr[indArr] = rand;
                    block.GetComponent<MeshRenderer>().material = blocksMaterial[rand];
                    indArr++;
                }
            }
                else
                {
                    // When arr is longer than the current block count, only its first entries are
                    // used and the rest stay stored.
                    int arrInd = 0;
                    foreach (GameObject block in blocks)
                    {
                    block.GetComponent<MeshRenderer>().material = blocksMaterial[arr[arrInd]];
                    arrInd++;
                    }
                }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }

    }

    public void StartUISEt(bool set)
    {
        startUI.SetActive(set);
    }

    public void HideCross()
    {
      VoodooSauce.HideCrossPromo();

    }

    public void ShowCross()
    {
        VoodooSauce.ShowCrossPromo(null,null);

    }

    /// <summary>
    /// Moves from the menu into gameplay. ResetMenu restores only bg and menu; it leaves game and
    /// startUI as they are.
    /// </summary>
    public void SetMenu()
    {
        StartUISEt(false);
        bg.SetActive(false);
        menu.SetActive(false);
        game.SetActive(true);
    }

    public void ResetMenu()
    {
        bg.SetActive(true);
        
        menu.SetActive(true);
        
    }

    public void SoundPlay()
    {


        asource.Play();
        
    }

    /// <summary>
    /// Marks that the player has started moving and hides the cross promo.
    /// </summary>
    public void SetMove()
    {
        move = true;
        VoodooSauce.HideCrossPromo();

    }

    /// <summary>
    /// page never goes above 3. Arriving on page 2 shows the left arrow, and reaching page 3 hides
    /// the right arrow. Pressing right on page 3 keeps it at 3 and hides the right arrow again.
    /// </summary>
    public void PageRight()
    {
        if (page < 3)
        {
            page++;

        }
        if (page == 1)
        {
            posPage = firstPage;
        }
        else
        if (page == 2)
        {
            posPage = secondPage;
            leftArrow.SetActive(true);
        }
        else
        if (page == 3)
        {
            posPage = thirdPage;
            rightArrow.SetActive(false);
        }
        
    }

    /// <summary>
    /// Mirror of PageRight. page never drops below 1, page 1 hides the left arrow and page 2 shows
    /// the right one.
    /// </summary>
    public void PageLeft()
    {
        if (page > 1)
        {
            page--;
        }

        if (page == 1)
        {
            posPage = firstPage;
            leftArrow.SetActive(false);
        }
        else
        if(page==2)
        {
            posPage = secondPage;
            rightArrow.SetActive(true);
        }
        else
        if (page == 3)
        {
            posPage = thirdPage;
        }
       

    }

 

    public void Play()
    {



        loadScreen.SetActive(true);

        StartCoroutine(SceneLoader());
    }

    /// <summary>
    /// Each frame the bar moves only a deltaTime fraction of the gap toward scene.progress.
    /// Example: fill 0, progress 0.9 and deltaTime 0.0167 give 0.015, so the bar trails the real
    /// progress. It may still be part-filled when the new scene takes over.
    /// </summary>
    IEnumerator SceneLoader()
    {

        


        AsyncOperation scene = SceneManager.LoadSceneAsync(1);

        while (!scene.isDone)
        {
            loadImg.fillAmount = Mathf.Lerp(loadImg.fillAmount, scene.progress, Time.deltaTime);
            Debug.Log(scene.progress);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Always sets isMenu to true, so the next scene opens on the start UI. A nonzero "v" key sends
    /// play to build index 3; otherwise the current scene reloads.
    /// </summary>
    public void Restart()
    {
        if (PlayerPrefs.GetInt("v")!=0)
        {
            isMenu = true;
            SceneManager.LoadScene(3);
        }
        else
        {
            isMenu = true;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
      
    }

    /// <summary>
    /// Clears arr so the retried level gets new colours. Sets isMenu to false so the reload skips
    /// the menu. Shows an interstitial before reloading.
    /// </summary>
    public void RestartLose()
    {
        arr = null;
        isMenu = false;
        AdsManager.instance.ShowInterstitial();

        VoodooSauce.HideCrossPromo();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, including progress and "NoAds". The static level is reset
    /// after LoadScene, which still happens before the new scene starts, since the load is deferred
    /// to the next frame.
    /// </summary>
    public void RestartZero()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        LevelBased.level = 0;
    }

    /// <summary>
    /// Advances one level and reloads the current scene. "fakelevel" is sent to analytics before it
    /// is incremented. Example: level 17 becomes 18, and 18 % 9 == 0 gives scene 2; with plusScene
    /// 1, "scene" and "scene2" both become 3 and arr is cleared.
    /// </summary>
    public void RestartNext()
    {
        PlayerPrefs.SetInt("fakeLevel2", PlayerPrefs.GetInt("fakeLevel2") + 1);
        isMenu = false;
        LevelBased.level++;
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams["Level"] = PlayerPrefs.GetInt("fakelevel");
        PlayerPrefs.SetInt("fakelevel", PlayerPrefs.GetInt("fakelevel") + 1);
        VoodooSauce.TrackCustomEvent("Level Passed", eventParams);
        VoodooSauce.OnGameFinished(true, PlayerPrefs.GetFloat("score"));
        

        // Once the study count is reached, level goes back to 0 and plusScene becomes 1. The later
        // % 9 test then also fires for level 0, giving scene 0 + 1 = 1, which matches the values
        // set here.
        if (PlayerPrefs.GetInt("fakeLevel2") - 1 == LevelBased.studyCount)
        {
            LevelBased.level = 0;
            PlayerPrefs.SetInt("level", LevelBased.level);

            PlayerPrefs.SetInt("plusScene", 1);
            plusScene = 1;

            PlayerPrefs.SetInt("scene2", 1);
            PlayerPrefs.SetInt("scene", 1);




        }


        PlayerPrefs.SetInt("level", LevelBased.level);




        // Wraps when the next index would pass the total. Example: with levels 27, reaching level
        // 27 gives 28 > 27, so level resets to 0.
        if (LevelBased.level + 1 > LevelBased.levels)
        {
            LevelBased.level = 0;
            PlayerPrefs.SetInt("level", LevelBased.level);
        }


        if (!PlayerPrefs.HasKey("scene"))
        {
            PlayerPrefs.SetInt("scene", 0);
        }
        int scene = PlayerPrefs.GetInt("scene");


        if (PlayerPrefs.GetInt("level") % 9 == 0)
        {
           
            arr = null;

           
            scene = PlayerPrefs.GetInt("level") / 9;
            PlayerPrefs.SetInt("scene2", scene+plusScene);
            PlayerPrefs.SetInt("scene", scene+plusScene);


        }
        // Only "scene2" wraps. Example: level 108 gives 108 / 9 + 1 = 13, so "scene2" becomes 0
        // while "scene" stays 13.
        if (PlayerPrefs.GetInt("scene2") > 12)
        {
            PlayerPrefs.SetInt("scene2", 0);

        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Same bookkeeping as RestartNext, stepping one level back. LevelBased.level never goes below
    /// 0. The analytics event and OnGameFinished are sent just as for a passed level.
    /// </summary>
    public void RestartPrev()
    {
        PlayerPrefs.SetInt("fakeLevel2", PlayerPrefs.GetInt("fakeLevel2") -1);
        isMenu = false;
        if (LevelBased.level > 0)
        {
            LevelBased.level--;
        }
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams["Level"] = PlayerPrefs.GetInt("fakelevel");
        PlayerPrefs.SetInt("fakelevel", PlayerPrefs.GetInt("fakelevel") -1);
        VoodooSauce.TrackCustomEvent("Level Passed", eventParams);
        VoodooSauce.OnGameFinished(true, PlayerPrefs.GetFloat("score"));


        if (PlayerPrefs.GetInt("fakeLevel2") - 1 == LevelBased.studyCount)
        {
            LevelBased.level = 0;
            PlayerPrefs.SetInt("level", LevelBased.level);

            PlayerPrefs.SetInt("plusScene", 1);
            plusScene = 1;

            PlayerPrefs.SetInt("scene2", 1);
            PlayerPrefs.SetInt("scene", 1);




        }


        PlayerPrefs.SetInt("level", LevelBased.level);




        if (LevelBased.level + 1 > LevelBased.levels)
        {
            LevelBased.level = 0;
            PlayerPrefs.SetInt("level", LevelBased.level);
        }


        if (!PlayerPrefs.HasKey("scene"))
        {
            PlayerPrefs.SetInt("scene", 0);
        }
        int scene = PlayerPrefs.GetInt("scene");


        // While stepping back, the scene is recomputed only on landing on a multiple of 9.
        // Example: going from 10 to 9 gives scene 1 + plusScene.
        if (PlayerPrefs.GetInt("level") % 9 == 0)
        {
           
            arr = null;
          
            scene = PlayerPrefs.GetInt("level") / 9;
            PlayerPrefs.SetInt("scene2", scene+plusScene);
            PlayerPrefs.SetInt("scene", scene+plusScene);


        }
        if (PlayerPrefs.GetInt("scene2") > 12)
        {
            PlayerPrefs.SetInt("scene2", 0);

        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Like RestartNext, but it loads build index 3 instead of reloading the current scene.
    /// </summary>
    public void RestartNext2()
    {
        PlayerPrefs.SetInt("fakeLevel2", PlayerPrefs.GetInt("fakeLevel2") + 1);
        isMenu = false;
        LevelBased.level++;
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams["Level"] = PlayerPrefs.GetInt("fakelevel");
        PlayerPrefs.SetInt("fakelevel", PlayerPrefs.GetInt("fakelevel") + 1);
        VoodooSauce.TrackCustomEvent("Level Passed", eventParams);
        VoodooSauce.OnGameFinished(true, PlayerPrefs.GetFloat("score"));


        if (PlayerPrefs.GetInt("fakeLevel2") - 1 == LevelBased.studyCount)
        {
            LevelBased.level = 0;
            PlayerPrefs.SetInt("level", LevelBased.level);

            PlayerPrefs.SetInt("plusScene", 1);
            plusScene = 1;

            PlayerPrefs.SetInt("scene2", 1);
            PlayerPrefs.SetInt("scene", 1);
            Debug.Log("SceneChange");

        }


        PlayerPrefs.SetInt("level", LevelBased.level);




        // Unlike RestartNext, level == levels is kept here. With levels 27, level 27 stays, and
        // only 28 wraps to 0.
        if (LevelBased.level > LevelBased.levels)
        {
            LevelBased.level = 0;
            PlayerPrefs.SetInt("level", LevelBased.level);
        }


        if (!PlayerPrefs.HasKey("scene"))
        {
            PlayerPrefs.SetInt("scene", 0);
        }
        int scene = PlayerPrefs.GetInt("scene");


        // Going back, a scene starts over both at its first level and at the last level of the
        // scene before it.
        if (PlayerPrefs.GetInt("level") % 9 == 0 || PlayerPrefs.GetInt("level") % 9 == 8)
        {
            arr = null;
            // Integer division puts levels 9 to 17 in scene 1, so level 17 gives 1 + plusScene.
            scene = PlayerPrefs.GetInt("level") / 9;
            PlayerPrefs.SetInt("scene2", scene + plusScene);
            PlayerPrefs.SetInt("scene", scene+ plusScene);
          

        }
        if (PlayerPrefs.GetInt("scene2") > 12)
        {
            PlayerPrefs.SetInt("scene2", 0);

        }
        SceneManager.LoadScene(3);
    }
}
