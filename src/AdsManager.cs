/*
 * Routes ad, rewarded-video and in-app purchase requests to the VoodooSauce SDK, with two calls
 * going to the Android activity. Awake registers this object as the purchase delegate, so purchase
 * results come back through OnPurchaseComplete and OnPurchaseFailure. The "NoAds" PlayerPrefs key
 * is checked on each Awake to switch premium on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
public class AdsManager : MonoBehaviour, IPurchaseDelegate
{
    public List<GameObject> buttonNoADS;
    /// <summary>
    /// Set in Awake. Admins.RestartLose reaches ads through this field.
    /// </summary>
    public static AdsManager instance;

    private static UnityEngine.Purchasing.IStoreController m_StoreController;
    private static UnityEngine.Purchasing.IExtensionProvider m_StoreExtensionProvider;

    private bool isPurchaseInProgress = false;

    /// <summary>
    /// OnPurchaseComplete matches product IDs against these strings exactly.
    /// </summary>
    public static string productIDNoAds = "com.lantavik.blocksbuster.noads";
    public static string productIDRevive = "com.lantavik.blocksbuster.revives";

    public static event Action<float> MyBannerDisplayedCallback;
    GameObject[] obj;

    private void Awake()
    {
        instance = this;
        VoodooSauce.RegisterPurchaseDelegate(this);
        if (PlayerPrefs.HasKey("NoAds"))
        {
            VoodooSauce.EnablePremium();
        }
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

    }
    private void Start()
    {
       
        // Hides every listed button and skips empty slots in the list.
        for (int i = 0; i < buttonNoADS.Count; i++)
        {
            if(buttonNoADS[i] != null)
            {
                buttonNoADS[i].SetActive(false);
            }
           
        }

        // GameObject.Find returns only active objects, so once "BUYNOADS" is hidden later scenes
        // no longer find it.
        if (GameObject.Find("BUYNOADS") != null)
        {
            GameObject.Find("BUYNOADS").SetActive(false);
        }
    }


    public void OnInitializeSuccess()
    {


    }

    public void ShowInterstitial()
    {
        VoodooSauce.ShowInterstitial(null, false);
    }

    /// <summary>
    /// Same as ShowInterstitial, but passes true as the second argument.
    /// </summary>
    public void ShowForcedInterstitial()
    {
        VoodooSauce.ShowInterstitial(null, true);
    }

    
    private void MyInterstitialCompleteCallback()
    {
    }

    private AndroidJavaClass jc;

    private AndroidJavaObject jo;

    private Button DD;
    /// <summary>
    /// Calls the activity's "hasVideoAds" method over JNI, using the jo cached in Awake.
    /// </summary>
    public bool IsVideoReady()

    {
        return jo.Call<bool>("hasVideoAds");
    }

    /// <summary>
    /// The callback goes only to the SDK rewarded video; the activity's "showVideo" call gets no
    /// callback.
    /// </summary>
    public void ShowVideo(Action<bool> callback)

    {

        jo.Call("showVideo");



        VoodooSauce.ShowRewardedVideo(callback);


    }

    public void RestorePurchases()
    {
        VoodooSauce.RestorePurchases();
    }

    public void BuyNoAds()
    {
        VoodooSauce.Purchase(productIDNoAds);
    }

    public void BuyRevives()
    {
        VoodooSauce.Purchase(productIDRevive);
    }

    public void OnInitializeFailure(UnityEngine.Purchasing.InitializationFailureReason reason)
    {
    }

    /// <summary>
    /// The two checks are independent. No-ads reloads the scene so it restarts with premium on.
    /// </summary>
    public void OnPurchaseComplete(string productId)
    {
        if (productId == productIDNoAds)
        {
            VoodooSauce.EnablePremium();
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        if (productId == productIDRevive)
        {
            // Grants a fixed stock of 10 revives. It assumes a Rewive object exists in the scene;
            // otherwise rewive is null and the next line throws.
            PlayerPrefs.SetInt("premiumRevive", 10);
            var rewive = FindObjectOfType<Rewive>();

            rewive.UpdateReviveBttn();
            rewive.UseRevivePremium();
        }
    }

    public void ShowGDPR()
    {
        Debug.LogError(EventSystem.current.currentSelectedGameObject.name);
        VoodooSauce.ShowGDPRSettings(null);
    }
    public void OnPurchaseFailure(string productId, UnityEngine.Purchasing.PurchaseFailureReason reason)
    {
        Debug.Log("Process purchase failure. Unrecognized product: " + productId + ". Reason: " + reason.ToString());
    }

    public void Test()
    {
        obj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject g in obj)
         
        {

            Debug.LogError(g.gameObject.name + "@@");
        }
    }

    /// <summary>
    /// Deactivates the same "Settings" child that Admins.Start destroys.
    /// </summary>
    public void Hide()
    {
        GameObject.Find("Settings").transform.GetChild(5).gameObject.SetActive(false);
    }

    void Update()
    {

    }
}
