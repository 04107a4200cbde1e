/*
 * Drives one weather preset: fog, sky tint, rain, cloud speed and optional lightning. It then
 * counts down the preset's duration and reports the end. Init must hand in the sky renderer, rain,
 * lighting and day/night objects before either start method runs. StartScenario blends the current
 * values toward the preset each frame and, once the blend is done, applies the exact values
 * through DefaultStart, while HardStartScenario applies them at once. Only DefaultStart sets
 * IsStarted, so the FixedUpdate countdown begins after the blend ends, not when StartScenario is
 * called.
 */
using UnityEngine;
using System;
using System.Collections;
public class BasicWeatherScenario : MonoBehaviour
{

    Renderer SkyWeather;
    MyRainScript Rain;
    Lighting Lighting;
    DayNightController Daynight;



    /// <summary>
    /// Raised once when TimeLeft runs out; null means nobody is listening.
    /// </summary>
    public Action EndScenarioEvent;

    public float TimeLeft;
    public bool IsStarted;

    public Color SkyColor;
    public Color FogColor;
    public float FogDensity;
    public float FogStart;
    public float FogEnd;
    public float RainIntensity;
    public bool WillLighting;
    public float CloudSpeed;

    /// <summary>
    /// Blend rate, multiplied with Time.deltaTime and StaticData.daySpeedMultiplier in every lerp
    /// of StartingScenario.
    /// </summary>
    public float SpeedTransition;
    /// <summary>
    /// Blend progress from 0 toward 1; the blend ends when it gets close to 1.
    /// </summary>
    float Transition;

    public void Init(Renderer skyWeather, MyRainScript rain, Lighting lighting, DayNightController daynight)
    {
        SkyWeather = skyWeather;
        Rain = rain;
        Lighting = lighting;
        Daynight = daynight;
    }

    public virtual void StartScenario(float time)
    {
        TimeLeft = time;

        // Resetting progress makes a restarted blend run again from the present values.
        Transition = 0;

        StartCoroutine(StartingScenario());
    }

    public virtual void HardStartScenario(float time)
    {
        TimeLeft = time;
        DefaultStart();
    }


    public void DefaultStart()
    {
        RenderSettings.fogDensity = FogDensity;
        RenderSettings.fogStartDistance = FogStart;
        RenderSettings.fogEndDistance = FogEnd;
        RenderSettings.fogColor = FogColor;
        SkyWeather.material.color = SkyColor;
        Rain.RainIntensity = RainIntensity;

        Daynight.cloudRotationSpeed = CloudSpeed;

        if(WillLighting)
        {
            // Started by name so EndScenario can stop it by the same name.
            StartCoroutine("ShowingLighting");
        }


        IsStarted = true;
    }

    public void FixedUpdate()
    {
        if(IsStarted)
        {
            // Inside FixedUpdate Time.deltaTime is the fixed step, so the countdown follows
            // physics time.
            TimeLeft -= Time.deltaTime;

            if(TimeLeft <= 0)
            {
                TimeLeft = 0;
                IsStarted = false;
                EndScenario();
            }
        }
    }

    protected void EndScenario()
    {
        if (WillLighting)
            StopCoroutine("ShowingLighting");
        if (EndScenarioEvent != null)
            EndScenarioEvent();
    }


    protected virtual IEnumerator StartingScenario()
    {
        // Rain jumps to the target intensity at once; only fog, sky and clouds are blended.
        Rain.RainIntensity = RainIntensity;

        while (true)
        {
            yield return new WaitForEndOfFrame();

            RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, FogDensity, Time.deltaTime * StaticData.daySpeedMultiplier * SpeedTransition);
            RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, FogStart, Time.deltaTime * StaticData.daySpeedMultiplier * SpeedTransition);
            RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, FogEnd, Time.deltaTime * StaticData.daySpeedMultiplier * SpeedTransition);
            RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, FogColor, Time.deltaTime * StaticData.daySpeedMultiplier * SpeedTransition);
            SkyWeather.material.color = Color.Lerp(SkyWeather.material.color, SkyColor, Time.deltaTime * StaticData.daySpeedMultiplier * SpeedTransition);

            Daynight.cloudRotationSpeed = Mathf.Lerp(Daynight.cloudRotationSpeed, CloudSpeed, Time.deltaTime * StaticData.daySpeedMultiplier * SpeedTransition);

            // Each frame Transition closes a fraction t of the remaining gap, so it equals 1 -
            // (1-t)^n after n frames; with t = 0.1 the 0.001 check passes after about 66 frames.
            Transition = Mathf.Lerp(Transition, 1, Time.deltaTime * StaticData.daySpeedMultiplier * SpeedTransition);

            if (Transition.Approximately(1, 0.001f))
            {
                // Snaps every value to the preset, starts lightning if enabled and starts the
                // countdown.
                DefaultStart();
                break;
            }
        }
    }

    IEnumerator ShowingLighting()
    {
        while(true)
        {

            // Flashes at random gaps of 0 to 2 seconds until the coroutine is stopped.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 2f));
            Lighting.ShowLighting();


        }
    }


}
