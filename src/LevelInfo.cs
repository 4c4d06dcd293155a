using System;
using GameAnalyticsSDK;
using UnityEngine;

/// <summary>
/// Per-level settings read by other scripts; bigLevel is checked when a collected piece enters the
/// hole to turn its physics on.
/// </summary>
public class LevelInfo : MonoBehaviour
{
    public bool bigLevel = false;
    //цвет куба и кольца
    // ReSharper disable once InconsistentNaming
    public Material cubesColor;

    // ReSharper disable once InconsistentNaming
    public Material ringColor;
    //бонусная ли карта
    public bool bonus = false;

    [Header("Movement")] //движение карты и его скорость, так же вращение карты
    public Move move;

    [Header("Rotation")] public Rotation rotation = Rotation.no;

    //скорости экшен и анлим
    [Range(0.0f, 3.0f)] public float speed = 0.3f;
    [Range(0.0f, 3.0f)] public float moveSpeed = 0.3f;
    
    [Range(0.0f, 3.0f)] public float range = 0.3f;
    //тип дырки
    [Header("Hole Type")]
    public Hole hole;
    [Header("Detonator")]
    public Detonate detonate = Detonate.off;


    public Rigidbody rb; // не вижу нужды оброщать не неё в скриптах
    public GameObject pointsParent;
    [Header("Other")]
    public bool bombPulse = true;//пульс бомбы

    public float radiusOfBoom;//радиус бомбы
    
    /// <summary>
    /// Initializes analytics once this level object starts, so each loaded level reports a game
    /// start.
    /// </summary>
    private void Start() 
    {
        // Initialize GameAnalytics SDK
        GameAnalytics.Initialize();
        VoodooSauce.OnGameStarted();
    }
}
