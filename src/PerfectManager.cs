/*
 * Counts AddPerfect calls in a short streak and, once the count passes a threshold rolled from
 * perfectZone on each call, shows one random praise text through the animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PerfectManager : MonoBehaviour {



    public List<GameObject> texts;
    public Animation animation;
    public static PerfectManager manager;

    public Vector2 perfectZone = new Vector2(5, 12);

    public int count;
    public float time;
    

    void Awake(){
        manager = this;
        texts[0].GetComponent<Text>().text = "完美！";
        texts[1].GetComponent<Text>().text = "漂亮！";
        texts[2].GetComponent<Text>().text = "棒极了！";
        for(int i = 0; i < texts.Count; i++){
            texts[i].SetActive(false);
        }
    }

    void Update(){
        if(count > 0){
            // Later calls don't reset time, so a streak ends about a third of a second after its
            // first call.
            time += Time.deltaTime * 3;
        }
        if(time >= 1){
            count = 0;
            time = 0;
        }
    }

    public void AddPerfect(){
        count++;
        // Truncating the float roll gives mostly 5 to 11; with 5, the sixth call shows text.
        int threshold = (int)Random.Range(perfectZone.x, perfectZone.y);
        if(count > threshold){
            ShowText();
            count = 0;
            time = 0;
        }
        
    }

    void ShowText(){
        // A request made while an animation plays is dropped, but the streak still resets.
        if(animation.isPlaying==false){
            animation.Play("PerfectClose");
            for(int i = 0; i < texts.Count; i++){
                texts[i].SetActive(false);
            }
            texts[Random.Range(0, texts.Count)].SetActive(true);
            animation.Play("PerfectAnimation");
        }
        
    }
    
}
