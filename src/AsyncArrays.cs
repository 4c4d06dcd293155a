using UnityEngine;

/// <summary>
/// Holds the level layout strings for each game version, in tutorial and regular sets. The static
/// field points to the last instance to run Awake.
/// </summary>
public class AsyncArrays : MonoBehaviour
{
    public static AsyncArrays async;

    public string[] learnLevelsBB1;
    public string[] levelsBB1;

    public string[] learnLevelsBB2;
    public string[] levelsBB2;

    public string[] learnLevelsBB3;
    public string[] levelsBB3;


    public string[] learnLevelsBB1Big;
    public string[] levelsBB1Big;

    public string[] BigLevels;
    // Start is called before the first frame update
    void Awake()
    {
        async = this;
    }
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
