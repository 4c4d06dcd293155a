/*
 * Holds the global game version and applies its scene setup. Awake publishes this instance through
 * both static fields and reads the version from PlayerPrefs key v before any Start runs, so other
 * scripts can branch on it. Start then switches the scene between the bb1 and bb2 layouts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.UI.Extensions;
using UnityEngine.Purchasing;

public class GameController : MonoBehaviour
{
    public Vers version;
    public static GameController gameController;

    public MeshFilter bb1Replace;
    public GameObject meshSize;

    public GameObject camera;
    public GameObject bb1;
    public GameObject bb2;
    public float bb2MeshSize;
    public GameObject goMesh1;
    public GameObject goMesh2;
    public Mesh meshForGo;
    public Mesh bb2Plane;
    AndroidJavaObject jo;
    AndroidJavaClass jc;

    public static GameController instance;
    GameObject[] obj;
    Button HH;
    void Awake()
    {
        instance = this;
        // Fetches the Android activity object through UnityPlayer's static currentActivity field.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // get current activity
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        gameController = this;
        // GetInt returns 0 when the key is missing, so a first run gets bb1; a value of 3 or above
        // 6 keeps the inspector's version.
        if (PlayerPrefs.GetInt("v") == 0)
        {
            Debug.LogError("1111111");
            version = Vers.bb1;
        }
        else if (PlayerPrefs.GetInt("v") == 1)
        {
            Debug.LogError("2222222");
            version = Vers.bb2;
        }
        else if (PlayerPrefs.GetInt("v") == 2)
        {
            Debug.LogError("333333");

            version = Vers.bb1ControldAndLevels;
        }
        else if (PlayerPrefs.GetInt("v") == 4)
        {
            // Value 4 uses bb1ControldAndLevels but also retunes the camera rig, which is the main
            // camera's parent. It also swaps both goMesh objects to meshForGo with a fixed scale
            // and position.
            Debug.LogError("4444444");

            version = Vers.bb1ControldAndLevels;
            Camera.main.fieldOfView = 61;

            var rig = Camera.main.transform.parent;

            rig.transform.localRotation = Quaternion.Euler(8, 0, 0);
            rig.transform.localPosition = new Vector3(0, 4.66f, -6.3f);

            goMesh1.GetComponent<MeshFilter>().mesh = goMesh2.GetComponent<MeshFilter>().mesh = meshForGo;

            goMesh2.transform.localScale = goMesh1.transform.localScale = new Vector3(13, 17, 17);
            goMesh1.transform.localPosition = new Vector3(0, 0.7f, -1.76f);
            goMesh2.transform.localPosition = new Vector3(-17.28976f, 16.33321f, 16.60848f);
        }
        else if (PlayerPrefs.GetInt("v") == 5)
        {
            version = Vers.bb1Closed;
        }
        else if (PlayerPrefs.GetInt("v") == 6)
        {
            version = Vers.bb1Big;
        }
    }

    // Use this for initialization
    void Start()
    {
        // bb2 stops the camera Animator, fixes the camera pose, swaps the plane mesh, hides bb1,
        // turns off fog and scales meshSize uniformly by bb2MeshSize; every other version just
        // hides bb2.
        if (gameController.version == Vers.bb2)
        {
            camera.GetComponent<Animator>().enabled = false;
            bb1Replace.mesh = bb2Plane;
            camera.transform.position = new Vector3(0f, 15.7f, -13.29f);
            camera.transform.rotation = Quaternion.Euler(58f, 0f, 0f);
            bb1.SetActive(false);
            bb2.SetActive(true);
            RenderSettings.fog = false;
            meshSize.transform.localScale = new Vector3(bb2MeshSize, bb2MeshSize, bb2MeshSize);
        }
        else
        {
            bb2.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every active GameObject carrying a TextMeshProUGUI and logs its name;
    /// FindObjectsOfType returns only active objects, so hidden ones are skipped.
    /// </summary>
    public void Test()
    {
        obj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (var item in obj)
        {
            if (item.GetComponent<TextMeshProUGUI>())
            {
                Debug.LogError(item.gameObject.name + "//////");
                item.SetActive(false);
            }

        }
    }
}
