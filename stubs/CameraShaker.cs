// Stand-in for the EZ Camera Shake package's CameraShaker: ShakeOnce moves the local position of the
// object it sits on (the camera), fading in and out over the given times, then puts it back.
using System.Collections.Generic;
using UnityEngine;

public class CameraShaker : MonoBehaviour
{
    public static CameraShaker Instance;

    class Shake
    {
        public float magnitude, roughness, fadeIn, fadeOut, time;
    }

    List<Shake> shakes = new List<Shake>();
    Vector3 rest;

    void Awake()
    {
        Instance = this;
    }

    public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
    {
        if (shakes.Count == 0) rest = transform.localPosition;
        shakes.Add(new Shake { magnitude = magnitude, roughness = roughness, fadeIn = fadeInTime, fadeOut = fadeOutTime });
    }

    void Update()
    {
        if (shakes.Count == 0) return;
        Vector3 offset = Vector3.zero;
        foreach (var s in shakes)
        {
            s.time += Time.deltaTime;
            float fade = s.time < s.fadeIn ? s.time / s.fadeIn : Mathf.Clamp01(1 - (s.time - s.fadeIn) / s.fadeOut);
            float phase = s.time * s.roughness * 10;
            offset += new Vector3(Mathf.Sin(phase * 1.3f), Mathf.Sin(phase * 1.7f + 1), 0) * (s.magnitude * fade * 0.1f);
        }
        shakes.RemoveAll(s => s.time >= s.fadeIn + s.fadeOut);
        transform.localPosition = shakes.Count == 0 ? rest : rest + offset;
    }
}
