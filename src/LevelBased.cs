/*
 * Runs one round of a cube-collecting level. On start it reads saved progress from PlayerPrefs,
 * picks a level prefab name from the AsyncArrays lists for the current GameController version,
 * instantiates it and hands its LevelInfo to other scene objects. This object's trigger collider
 * drives play: Player cubes leaving it add score and count down toward a win, coins add crystals,
 * and a Bomb entering it starts the lose path, either directly or through a rewarded ad. WinStart
 * builds a preview of the next level and schedules the win screen, while PMS records the best
 * score and shows the lose screen. Score, crystals, level index and best score persist between
 * sessions through PlayerPrefs keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using PresageLib;

public enum Move
{
    vertical,
    horizontal,
    none
}

public enum LevelColor
{
    blue,
    pink,
    green,
    royal,
    dark,
    grey,
    orange
}

public enum Detonate
{
    slow,
    fast,
    off
}

public enum Teleports
{
    active,
    unactive
}

public enum Rotation
{
    yes,
    no
}

public enum CubeMove
{
    arrows,
    tap,
    swipe,
    button,
    joystick
}

public enum Hole
{
    standard,
    unitaz
}

public enum Vers
{
    bb1,
    bb2,
    bb1ControldAndLevels,
    bb1Closed,
    bb1Big
}


public class LevelBased : MonoBehaviour
{
    /// <summary>
    /// Each renderer gets the loaded level's ringColor material in Start.
    /// </summary>
    public MeshRenderer[] polya;
    public Transform plane1;
    public Transform plane2;
    public GameObject camParPar;
    public GameObject pointForPar;
    public Animator camAnimator;
    public ParticleSystem stolbPs;
    public ParticleSystem endPs;
    public ParticleSystem endKonfeti;
    /// <summary>
    /// Proxy transform that Update rotates and moves; the floor Rigidbody then copies it through
    /// MoveRotation and MovePosition, so the floor moves through the physics engine rather than by
    /// setting its transform.
    /// </summary>
    public Transform invRot;
    public Rigidbody planeFloor;
    /// <summary>
    /// Counts losses, ranging 0 to 5: PMS increments it and wraps it to 0 when it would reach 6,
    /// and Win resets it to 0.
    /// </summary>
    public static int countlose;
    public GameObject sphere;
    public Text levelStart;
    public Text scoreStart;
    public Animator canvasAnimator;
    public GameObject boomwave;
    public GameObject standardHole;
    public GameObject unitaz;
    public Image sl;
    public Text numlevel;
    public Text scoreTxt;
    public Text currentScore;
    public Text crystalsTxt;
    public Text bestScore;
    public Text loseScore;
    public Text loseBest;
    public Text loseCleared;
    /// <summary>
    /// Grows by 10 per cube. It is loaded from the saved score in Start, saved again by Win and
    /// reset to 0 in the save by PMS, so it carries over between won levels.
    /// </summary>
    float score;
    /// <summary>
    /// CubeAdd sets the score text to x2Size, 1.4 times normalSize, and Update eases it back.
    /// </summary>
    private Vector3 normalSize;
    private Vector3 x2Size;
    [HideInInspector]
    public float currentBlock;
    [HideInInspector]
    public float maxBlock;
    int crystals;
    public static int studyCount;
    /// <summary>
    /// Player-tagged cubes still remaining; a win starts when it falls below 1.
    /// </summary>
    int count;
    public int revCount;
    public GameObject[] levelPrefabs;
    public GameObject[] studyLevels;
    public GameObject[] levelPrefabs2;
    public GameObject[] studyLevels2;
    public GameObject[] bb2Pref;
    public GameObject[] bb2Study;
    public Material particles;
    [SerializeField]
    public static int level;
    [SerializeField]
    public static int levels;
    Vector3 scale;
    Vector3 scaleX2;
    Vector3 sa;
    Vector3 particlePos;
    /// <summary>
    /// Non-null while ScaleCh's 0.1 s window runs; CubeAdd uses it as a throttle.
    /// </summary>
    Coroutine scoreCooldown;
    LevelInfo li;
    /// <summary>
    /// Particle prefab spawned for each object entering the trigger; Start swaps in pslittle for
    /// bb2.
    /// </summary>
    public ParticleSystem ps;
    public ParticleSystem pslittle;
    BoomBomb[] bombs;
    MeshFilter mf;
    bool moveCamPar;
    float planeGap;
    Coroutine soundCoroutine;
    /// <summary>
    /// Grows by 1 per object entering the trigger in bb2 and decays by 1 every 0.1 s in Range;
    /// above 50 it switches range mode on.
    /// </summary>
    int rangeCube;
    /// <summary>
    /// Once true it stays true, and its first true value ends the Range loop.
    /// </summary>
    bool rangeModeActive;
    /// <summary>
    /// Lets the bomb hit run at most once per level load.
    /// </summary>
    bool oneShake;

    /// <summary>
    /// Handle to the current Android activity; WinStart calls its showInters method through it.
    /// </summary>
    AndroidJavaClass jc;
    AndroidJavaObject jo;

    // Use this for initialization
    void Awake()
    {

        gameObject.name = "Seltetix";
        // First run only: seeds level index 0 and displayed level 1.
        if (!PlayerPrefs.HasKey("level"))
        {
            PlayerPrefs.SetInt("level", 0);
            PlayerPrefs.SetInt("fakelevel", 1);
        }

        // Reads the current activity from Unity's Android player class, which needs an Android
        // runtime.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }


    /// <summary>
    /// Loads a prefab from Resources in the background, waiting one frame per poll until the
    /// request is done, then instantiates it.
    /// </summary>
    IEnumerator loadLevelAsync(string path)
    {
        ResourceRequest request = Resources.LoadAsync<GameObject>(path);
        Debug.LogError(path);

        while (!request.isDone)
        {
            yield return 0;
        }

        Instantiate(request.asset);
        Debug.LogError("INSTANTIATE");
    }



    private bool sc = true;

    // Use this for initialization
    void Start()
    {
        Test();
        // WinStart shifts the next level's preview along z by this distance.
        planeGap = Vector3.Distance(plane1.position, plane2.position);
        
        if (!PlayerPrefs.HasKey("crystals"))
        {
            PlayerPrefs.SetInt("crystals", 0);
        }
        crystals = PlayerPrefs.GetInt("crystals");
        crystalsTxt.text = crystals.ToString();
        // A score saved by Win carries into this level; after a loss PMS has saved 0.
        score = PlayerPrefs.GetFloat("score");
        currentScore.text = score.ToString();
        scoreStart.text = PlayerPrefs.GetFloat("bestScore").ToString();
        normalSize = currentScore.transform.localScale;
        x2Size = normalSize * 1.4f;
        // The displayed number comes from fakelevel, which is kept apart from the level index.
        levelStart.text = "等级 " + PlayerPrefs.GetInt("fakelevel").ToString();
        level = PlayerPrefs.GetInt("level");
        

        // Each branch chooses learn or normal lists for the version, with both indexed by the same
        // level value. With studyCount 3, a fakeLevel2 of 3 gives 2 < 3 and a learn level, and a
        // fakeLevel2 of 4 gives 3 < 3, false, and a normal level. A missing fakeLevel2 key reads
        // as 0, so -1 is below any studyCount.
        GameObject levelObj = null;
        if (GameController.gameController.version == Vers.bb1)//BB 1
        {
            levels = AsyncArrays.async.levelsBB1.Length - 1;
            studyCount = AsyncArrays.async.learnLevelsBB1.Length;
            if (PlayerPrefs.GetInt("fakeLevel2") - 1 < studyCount)
            {
                levelObj = Instantiate(Resources.Load("LevelPrefabs/LevelsBB1/learnLevel/" + AsyncArrays.async.learnLevelsBB1[level]) as GameObject);
            }
            else if (level < levels)
            {
                levelObj = Instantiate(Resources.Load("LevelPrefabs/LevelsBB1/" + AsyncArrays.async.levelsBB1[level]) as GameObject);
            }
        }
        else if (GameController.gameController.version == Vers.bb2)
        {
            ps = pslittle;
            levels = AsyncArrays.async.levelsBB2.Length - 1;
            studyCount = AsyncArrays.async.learnLevelsBB2.Length;
            if (PlayerPrefs.GetInt("fakeLevel2") - 1 < studyCount)
            {
                levelObj = Instantiate(Resources.Load("LevelPrefabs/LevelsLabirinth/" + AsyncArrays.async.learnLevelsBB2[level]) as GameObject);
            }
            else if (level < levels)
            {
                levelObj = Instantiate(Resources.Load("LevelPrefabs/LevelsLabirinth/" + AsyncArrays.async.levelsBB2[level]) as GameObject);
            }
        }
        else if (GameController.gameController.version == Vers.bb1ControldAndLevels || GameController.gameController.version == Vers.bb1Closed)//BB 3 & 4 
        {
            studyCount = AsyncArrays.async.learnLevelsBB3.Length;
            levels = AsyncArrays.async.levelsBB3.Length - 1;
            if (PlayerPrefs.GetInt("fakeLevel2") - 1 < studyCount)
            {
                Debug.LogError("TTT");
                levelObj = Instantiate(Resources.Load("LevelPrefabs/LevelsBB2/learnLevel/" + AsyncArrays.async.learnLevelsBB3[level]) as GameObject);
            }
            else if (level < levels)
            {
                Debug.LogError("IIII");
                levelObj = Instantiate(Resources.Load("LevelPrefabs/LevelsBB2/" + AsyncArrays.async.levelsBB3[level]) as GameObject);
            }
        }
        else if (GameController.gameController.version == Vers.bb1Big) //BB 5
        {
            // Both branches load from BigLevels, and studyCount equals its length, so the learn
            // test holds while fakeLevel2 is at most BigLevels.Length.
            studyCount = AsyncArrays.async.BigLevels.Length;
            levels = AsyncArrays.async.BigLevels.Length - 1;
            if (PlayerPrefs.GetInt("fakeLevel2") - 1 < studyCount)
            {
                levelObj = Instantiate(Resources.Load("LevelPrefabs/LevelsBB2/" + AsyncArrays.async.BigLevels[level]) as GameObject);
            }
            else if (level < levels)
            {
                levelObj = Instantiate(Resources.Load("LevelPrefabs/LevelsBB2/" + AsyncArrays.async.BigLevels[level]) as GameObject);
            }
        }

        // The loaded level's LevelInfo drives the rest of setup and Update; ObjectsCtrl receives
        // the same instance.
        li = levelObj.GetComponent<LevelInfo>();
        FindObjectOfType<ObjectsCtrl>().li = li;

        foreach (DetectCollision instance in FindObjectsOfType<DetectCollision>())
        {
            if (instance.gameObject.tag != "coin")
            {
                Destroy(instance.gameObject);
            }
        }

        // Non-bonus levels call SetMaterialParametrs(true) in bb1 and bb1ControldAndLevels, while
        // bb2 passes the level's cubesColor instead.
        if (GameController.gameController.version == Vers.bb1ControldAndLevels || GameController.gameController.version == Vers.bb1)
        {
            if (!li.bonus)
            {
                Admins.ads.SetMaterialParametrs(true);
            }
        }
        if (li.bonus)
        {
            GameObject.FindGameObjectWithTag("bonusLevel").GetComponent<Animation>().Play();
            GameObject.FindGameObjectWithTag("bonusLevel").transform.GetChild(1).GetComponent<Text>().text = "奖励关卡";
        }
        if (GameController.gameController.version == Vers.bb2 && !li.bonus)
        {
            Admins.ads.SetMaterialParametrs(li.cubesColor);
        }

        // li is assigned before GetPoints runs, so DetonatorControl has the level data when it
        // collects points.
        if (li.detonate == Detonate.slow)
        {
            li.pointsParent.GetComponent<DetonatorControl>().li = li;
            li.pointsParent.GetComponent<DetonatorControl>().GetPoints();
        }

        for (int i = 0; i < polya.Length; i++)
        {
            polya[i].material = li.ringColor;
        }
        // count and maxBlock start at the number of Player-tagged objects found at this point.
        count = GameObject.FindGameObjectsWithTag("Player").Length;
        GameObject[] bombObjects = GameObject.FindGameObjectsWithTag("Bomb");
        // bombPulse is read from the first LevelInfo found; each bomb then gets a boomwave child
        // and a Pulse that uses sphere.
        if (FindObjectOfType<LevelInfo>().bombPulse)
        {
            foreach (GameObject bomb in bombObjects)
            {
                Instantiate(boomwave, bomb.transform);
                bomb.AddComponent<Pulse>().bigSphere = sphere;
            }
        }

        FindObjectOfType<Magnite>().Init();

        // Only the first object found with the power tag gets a Pulse.
        GameObject powerBomb = GameObject.FindGameObjectWithTag("power");
        if (powerBomb != null)
        {
            powerBomb.AddComponent<Pulse>();
        }

        maxBlock = count;

        // scale is never assigned, so scaleX2 and sa stay at zero.
        scaleX2 = scale * 1.5f;
        sa = scale;

        // Spawned particles sit one unit below this object's origin in local space.
        particlePos = new Vector3(0, -1, 0);
        StartCoroutine(Range());
        // Bombs are cached once here, so BombBang does not reach BoomBomb objects created later.
        bombs = FindObjectsOfType<BoomBomb>();
    }

    /// <summary>
    /// Adds one crystal, saves it at once and plays the counter's anim trigger; coins and the M key
    /// call it.
    /// </summary>
    public void CrystalPlus()
    {
        crystals++;
        PlayerPrefs.SetInt("crystals", crystals);
        crystalsTxt.text = crystals.ToString();
        crystalsTxt.gameObject.GetComponent<Animator>().SetTrigger("anim");
    }

    // Update is called once per frame
    void Update()
    {
        // Only these two versions move the platform here. li.speed is in degrees per frame at the
        // 60 fps target, scaled by the frame's time, so the turn rate does not depend on frame rate.
        if (GameController.gameController.version == Vers.bb1ControldAndLevels || GameController.gameController.version == Vers.bb1)
        {
            if (li.rotation == Rotation.yes)
            {
                invRot.Rotate(new Vector3(0, li.speed * Time.deltaTime * Application.targetFrameRate, 0));
                planeFloor.MoveRotation(invRot.rotation);
            }
            if (li.move == Move.vertical)
            {
                // PingPong sends z from 0 to range and back at moveSpeed units per second. For
                // example, with moveSpeed 2 and range 4, z is 2 at t=1, 4 at t=2 and 2 again at
                // t=3.
                invRot.position = new Vector3(0, 0, Mathf.PingPong(Time.time * li.moveSpeed, li.range));
                planeFloor.MovePosition(invRot.position);
            }
            else if (li.move == Move.horizontal)
            {
                invRot.position = new Vector3(Mathf.PingPong(Time.time * li.moveSpeed, li.range), 0, 0);
                planeFloor.MovePosition(invRot.position);
            }
        }

        // Holding A erases all saved progress, and holding M adds a crystal every frame.
        if (Input.GetKey(KeyCode.A))
        {
            PlayerPrefs.DeleteAll();
        }

        if (Input.GetKey(KeyCode.M))
        {
            CrystalPlus();
        }

        // The factor deltaTime * 5 closes about 8% of the remaining gap per frame at 60 fps.
        currentScore.transform.localScale = Vector3.Lerp(currentScore.transform.localScale, normalSize, Time.deltaTime * 5f);
    }

    IEnumerator SoundCor()
    {
        yield return new WaitForSeconds(0.05f);
        soundCoroutine = null;
    }

    /// <summary>
    /// Decrements rangeCube every 0.1 s, never below 0, so range mode needs more than 50 net
    /// entries. For example, 60 entries spread over 1 s are worn down by about 10 and leave about
    /// 50, which is not enough.
    /// </summary>
    IEnumerator Range()
    {
        while (!rangeModeActive)
        {
            if (rangeCube > 0)
                rangeCube--;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Every cached bomb gets the level's radiusOfBoom before its Boom call.
    /// </summary>
    public void BombBang()
    {
        foreach (BoomBomb instance in bombs)
        {
            instance.radius = li.radiusOfBoom;
            instance.Boom();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // bb1Closed ignores every trigger entry here, and its exits are ignored in OnTriggerExit.
        if (GameController.gameController.version != Vers.bb1Closed)
        {
            if (other.tag == "power")
            {
                Debug.LogError("kkk");
                BombBang();
            }
            if (other.tag == "Player" || other.tag == "coin" || other.tag == "Bomb" || other.tag == "power")
            {
                if (GameController.gameController.version == Vers.bb2)
                {
                    rangeCube++;
                    if (rangeCube > 50)
                    {
                        if (!rangeModeActive)
                        {
                            FindObjectOfType<Magnite>().RangeActive = true;
                            rangeModeActive = true;
                        }
                    }
                }
                // Player cubes spawn a burst only while this object has fewer than 6 children, and
                // each burst is parented here and counts toward that limit; coins, bombs and power
                // always spawn one.
                if (transform.childCount < 6 || other.tag == "coin" || other.tag == "Bomb" || other.tag == "power")
                {
                    ParticleSystem psIns = Instantiate(ps, transform);
                    // The burst takes the entering object's material, and for power objects the
                    // material of their first child.
                    if (other.tag != "power")
                        psIns.GetComponent<ParticleSystemRenderer>().material = other.GetComponent<MeshRenderer>().material;
                    else
                        psIns.GetComponent<ParticleSystemRenderer>().material = other.transform.GetChild(0).GetComponent<MeshRenderer>().material;
                    psIns.transform.localPosition = particlePos;
                }
            }

            if (other.tag == "coin")
            {
                CrystalPlus();
                stolbPs.Play();
            }

            // A bomb counts only while neither the next-level UI nor a loss is active, and
            // oneShake limits it to once.
            if (other.tag == "Bomb" && !Admins.ads.nextUI.activeSelf && !Admins.ads.lose && !oneShake)
            {
                Destroy(other.gameObject);
                if (Admins.ads.vibro)
                {
                    TapticManager.Notification(NotificationFeedback.Error);
                }

                Rewive rew = FindObjectOfType<Rewive>();

                // Without a ready rewarded video the lose screen follows after 0.7 s; otherwise
                // ADPMS offers the revive ad after the same delay.
                if (!AdsManager.instance.IsVideoReady())
                {
                    StartCoroutine(PMS(0.7f));
                }
                else
                {

                    StartCoroutine(ADPMS(rew));
                }
                CameraShaker.Instance.ShakeOnce(3, 2, 0.1f, 1f);

                oneShake = true;
            }
        }
    }

    /// <summary>
    /// After 0.7 s it marks the loss, then shows the revive ad unless the next, lose or win state
    /// has already taken over.
    /// </summary>
    IEnumerator ADPMS(Rewive rew)
    {
        yield return new WaitForSeconds(0.7f);

        Admins.ads.lose = true;

        if (!Admins.ads.nextUI.activeSelf && !Admins.ads.loseUI.activeSelf && !Admins.ads.win)
            rew.ShowAd();
    }

    /// <summary>
    /// Runs the lose path with no delay.
    /// </summary>
    public void PMSStarter()
    {
        StartCoroutine(PMS(0));
    }

    /// <summary>
    /// Lose path after time seconds: it keeps the higher best score, fills the lose screen and
    /// saves a score of 0, so the next level starts from zero.
    /// </summary>
    IEnumerator PMS(float time)
    {
        yield return new WaitForSeconds(time);

        Admins.ads.lose = true;

        if (PlayerPrefs.GetFloat("bestScore") < score)
        {
            PlayerPrefs.SetFloat("bestScore", score);
        }

        loseBest.text = "最佳: " + PlayerPrefs.GetFloat("bestScore");
        loseScore.text = score.ToString();
        // For example, 15 of 20 cubes shows "75%", and zero cleared shows "0%".
        loseCleared.text = "通过: " + (currentBlock / maxBlock * 100).ToString("0.##") + "%";
        PlayerPrefs.SetFloat("score", 0);

        // The lose UI opens only when no other end screen is up, so a second call does not reopen
        // it.
        if (!Admins.ads.nextUI.activeSelf && !Admins.ads.loseUI.activeSelf && !Admins.ads.win)
        {
            VoodooSauce.ShowCrossPromo();
            countlose++;
            if (countlose > 5)
                countlose = 0;
            Admins.ads.StartUISEt(false);
            Admins.ads.loseUI.SetActive(true);
            canvasAnimator.SetTrigger("menu");
            Admins.ads.ResetMenu();
        }
        // GameObject.Find only returns active objects, so these named objects must be active when
        // this runs.
        GameObject.Find("youlose").GetComponent<Text>().text = "失败";
        GameObject.Find("BUYNOADS").SetActive(false);

        if (GameObject.Find("Settings").transform.GetChild(5) != null)
        {
            Destroy(GameObject.Find("Settings").transform.GetChild(5).gameObject);
        }
        else
        {
            Debug.LogError("None");
        }
        
    }

    /// <summary>
    /// Every cube adds 10 points. The vibration and SpawnOne run at most once per 0.1 s, because
    /// ScaleCh clears scoreCooldown.
    /// </summary>
    public void CubeAdd()
    {
        PerfectManager.manager.AddPerfect();
        score += 10;

        currentScore.transform.localScale = x2Size;
        currentScore.text = score.ToString();

        if (scoreCooldown == null)
        {
            if (Admins.ads.vibro)
                TapticManager.Impact(ImpactFeedback.Light);
            Admins.ads.SpawnOne();
            scoreCooldown = StartCoroutine(ScaleCh());
        }
    }

    /// <summary>
    /// A Player cube leaving the trigger counts as cleared: it adds score, updates the counters and
    /// is hidden unless it is on layer 15.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && GameController.gameController.version != Vers.bb1Closed)
        {
            CubeAdd();
            currentBlock++;
            count--;
            revCount++;
            if (other.gameObject.layer != 15)
            {
                other.gameObject.SetActive(false);
            }
            // The win starts when the last cube leaves, unless a loss has already started.
            if (count < 1 && !Admins.ads.loseUI.activeSelf && !Admins.ads.lose)
            {
                WinStart();
            }
        }
    }

    /// <summary>
    /// Calls the activity's showInters, flags the win and, outside bb2 and every ninth level,
    /// builds the next level as a preview. It then starts Win, which shows the win screen after 1
    /// s.
    /// </summary>
    public void WinStart()
    {
        jo.Call("showInters");
        Admins.ads.win = true;
        endPs.Play();
        // A saved level of 8 gives 9 % 9 = 0, so the ninth, eighteenth and later levels build no
        // preview and StartAnim calls RestartNext2 instead.
        if ((PlayerPrefs.GetInt("level") + 1) % 9 != 0 && GameController.gameController.version != Vers.bb2)
        {
            GameObject levelObj = null;
            if (GameController.gameController.version == Vers.bb1)//BB 1
            {
                // Same list choice as Start, but it indexes level + 1.
                levels = AsyncArrays.async.levelsBB1.Length - 1;
                studyCount = AsyncArrays.async.learnLevelsBB1.Length;

                if (PlayerPrefs.GetInt("fakeLevel2") - 1 < studyCount)
                {
                    // Previews the next learn level, or after the last one the first normal level,
                    // which RestartNext loads next. The preview is offset by z, and its particles are
                    // stopped until play starts.
                    levelObj = Instantiate(Resources.Load(PlayerPrefs.GetInt("fakeLevel2") < studyCount ? "LevelPrefabs/LevelsBB1/learnLevel/" + AsyncArrays.async.learnLevelsBB1[level + 1] : "LevelPrefabs/LevelsBB1/" + AsyncArrays.async.levelsBB1[0]) as GameObject);
                }
                else if (level < levels)
                {
                    levelObj = Instantiate(Resources.Load("LevelPrefabs/LevelsBB1/" + AsyncArrays.async.levelsBB1[level + 1]) as GameObject);
                }
            }
            else if (GameController.gameController.version == Vers.bb1ControldAndLevels || GameController.gameController.version == Vers.bb1Closed)//BB 3 & 4 
            {
                studyCount = AsyncArrays.async.learnLevelsBB3.Length;
                levels = AsyncArrays.async.levelsBB3.Length - 1;

                if (PlayerPrefs.GetInt("fakeLevel2") - 1 < studyCount)
                {
                    levelObj = Instantiate(Resources.Load(PlayerPrefs.GetInt("fakeLevel2") < studyCount ? "LevelPrefabs/LevelsBB2/learnLevel/" + AsyncArrays.async.learnLevelsBB3[level + 1] : "LevelPrefabs/LevelsBB2/" + AsyncArrays.async.levelsBB3[0]) as GameObject);
                }
                else if (level < levels)
                {
                    levelObj = Instantiate(Resources.Load("LevelPrefabs/LevelsBB2/" + AsyncArrays.async.levelsBB3[level + 1]) as GameObject);
                }
            }
            else if (GameController.gameController.version == Vers.bb1Big) //BB 5
            {
                studyCount = AsyncArrays.async.BigLevels.Length;
                levels = AsyncArrays.async.BigLevels.Length - 1;

                if (PlayerPrefs.GetInt("fakeLevel2") - 1 < studyCount)
                {
                    // The learn phase wraps with modulo: with 5 BigLevels and level 4, the index
                    // is (4 + 1) % 5 = 0.
                    levelObj = Instantiate(Resources.Load("LevelPrefabs/LevelsBB2/" + AsyncArrays.async.BigLevels[(level + 1) % studyCount]) as GameObject);
                }
                else if (level < levels)
                {
                    levelObj = Instantiate(Resources.Load("LevelPrefabs/LevelsBB2/" + AsyncArrays.async.BigLevels[level + 1]) as GameObject);
                }
            }

            levelObj.transform.position = new Vector3(levelObj.transform.position.x, levelObj.transform.position.y, levelObj.transform.position.z + planeGap);
            ParticleSystem[] particleSystems = levelObj.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem instance in particleSystems)
            {
                instance.Stop();
            }
            // A non-bonus next level calls SetMaterialParametrs(false), where Start passes true.
            if (!levelObj.GetComponent<LevelInfo>().bonus)
            {
                Admins.ads.SetMaterialParametrs(false);
            }
        }
        StartCoroutine(Win());
    }

    /// <summary>
    /// Continues after the win screen. bb2 calls RestartNext and returns before HideCrossPromo.
    /// Other versions either play the camera's play trigger with an interstitial, when WinStart
    /// built a preview, or call RestartNext2 on every ninth level.
    /// </summary>
    public void StartAnim()
    {
        if (GameController.gameController.version == Vers.bb2)
        {
            Admins.ads.RestartNext();
            return;
        }
        else
        {
            if ((PlayerPrefs.GetInt("level") + 1) % 9 != 0)
            {
                moveCamPar = true;
                camAnimator.SetTrigger("play");

                AdsManager.instance.ShowInterstitial();
                Admins.ads.nextUI.SetActive(false);
            }
            else
            {
                Admins.ads.RestartNext2();
            }
        }

        VoodooSauce.HideCrossPromo();
    }

    /// <summary>
    /// After 1 s it shows the win screen, plays confetti only in bb1ControldAndLevels and bb2, and
    /// saves the best and current score. It also clears the loss count.
    /// </summary>
    IEnumerator Win()
    {
        yield return new WaitForSeconds(1f);
        if (GameController.gameController.version == Vers.bb1ControldAndLevels || GameController.gameController.version == Vers.bb2)
        {
            endKonfeti.Play();
        }
        if (Admins.ads.vibro)
            TapticManager.Notification(NotificationFeedback.Success);
        numlevel.text = "等级 " + PlayerPrefs.GetInt("fakelevel");
        if (PlayerPrefs.GetFloat("bestScore") < score)
        {
            PlayerPrefs.SetFloat("bestScore", score);
        }
        bestScore.text = "最佳: " + PlayerPrefs.GetFloat("bestScore");
        scoreTxt.text = score.ToString();
        PlayerPrefs.SetFloat("score", score);
        countlose = 0;

        VoodooSauce.ShowCrossPromo();
        Admins.ads.nextUI.SetActive(true);
        GameObject.Find("BUYNOADS").SetActive(false);
        GameObject.Find("cleared").SetActive(false);
    }

    /// <summary>
    /// Ends CubeAdd's 0.1 s throttle window.
    /// </summary>
    IEnumerator ScaleCh()
    {
        yield return new WaitForSeconds(0.1f);
        scoreCooldown = null;
    }

    /// <summary>
    /// Sets the start prompt text if an active object named Level (1) exists.
    /// </summary>
    public void Test()
    {
        if (GameObject.Find("Level (1)") != null)
        {
            GameObject.Find("Level (1)").GetComponent<Text>().text = "点击开始游戏";
        }

    }

    /// <summary>
    /// Handles a result code string: 1 only logs, 0 runs the lose path after 0.5 s, and any other
    /// value does nothing.
    /// </summary>
    public void Android_video(string code)
    {
        if (code == "1")
        {
            Debug.LogError("成功");

        }

        if (code == "0")
        {
            StartCoroutine(PMS(0.5f));
        }
    }

    /// <summary>
    /// Logs the name of every active GameObject with a legacy Animation component, and keeps the
    /// search result in obj.
    /// </summary>
    public void Query()
    {
        obj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject item in obj)
        {
            if (item.GetComponent<Animation>())
            {
                Debug.LogError(item.name + "￥￥￥￥");
            }
        }
    }
    GameObject[] obj;
}
