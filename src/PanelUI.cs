/*
 * Shows the current and next level numbers, marks three world icons by progress, and animates a
 * fill bar toward LevelBased's block ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelUI : MonoBehaviour 
{
    public Text levelCurrent;
    public Text levelNext;
        
    public Image one;
    public Image two;
    public Image three;
        
    public Image sl;
        
    public Sprite currentMirok;
    public Sprite closedMirok;
    public Sprite open;

    public LevelBased lb;
    
    public Text currentScore;
    private void Awake()
    {
        lb = FindObjectOfType<LevelBased>();
        // This is done in Awake so LevelBased holds the score Text, the third child, before Start
        // methods run.
        lb.currentScore = transform.GetChild(2).GetComponent<Text>();
    }

    void Start () 
    {
        levelCurrent.text = PlayerPrefs.GetInt("fakelevel").ToString();
        levelNext.text = (PlayerPrefs.GetInt("fakelevel") + 1).ToString();
        // Worlds before the stored one show open, the current one shows currentMirok and later
        // ones show closedMirok. Values outside 0 to 2 leave the sprites unchanged.
        if (PlayerPrefs.GetInt("world") == 0)
        {
            one.sprite = currentMirok;
            two.sprite = closedMirok;
            three.sprite = closedMirok;
        }
        else if (PlayerPrefs.GetInt("world") == 1)
        {
            one.sprite = open;
            two.sprite = currentMirok;
            three.sprite = closedMirok;
        }
        else if (PlayerPrefs.GetInt("world") == 2)
        {
            one.sprite = open;
            two.sprite = open;
            three.sprite = currentMirok;
        }
    }
       
    void Update ()
    {
        // A factor of 7·deltaTime closes about 12 percent of the remaining gap per frame at 60
        // fps.
        sl.fillAmount = Mathf.Lerp(sl.fillAmount, lb.currentBlock/lb.maxBlock, Time.deltaTime * 7.0f);
    }

}
