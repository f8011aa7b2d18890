/*
 * Eases the scene's fog between a configured look and the look the scene started with, driven by
 * the shared MainGame.Instance.Fog flag. Start saves the current RenderSettings fog values as
 * defaults and silences the fog particle emitters. EnableFog sets the flag, toggles the emitters
 * and swaps fog color, distances and mode. Update only moves density, a little each frame, toward
 * the target the flag selects. ChangeWeather maps a numeric weather code to wind, fog or a
 * scripted effect.
 */
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
    private Color defaultFogColor;
    private float defaultFogDensity;
    private float defaultFogStart;
    private float defaultFogEnd;
    private FogMode defaultFogMode;
    public FogMode fogMode = FogMode.ExponentialSquared;
    public Color fogColor;
    public float fogDensity;
    public float fogStart;
    public float fogEnd;
    public Transform fogParticle;

    private ParticleEmitter[] emitters;

    private float lerpFogDensity;

    // Use this for initialization
    void Start ()
    {
        defaultFogColor = RenderSettings.fogColor;
        defaultFogDensity = RenderSettings.fogDensity;
        defaultFogMode = RenderSettings.fogMode;
        defaultFogStart = RenderSettings.fogStartDistance;
        defaultFogEnd = RenderSettings.fogEndDistance;

        if (fogParticle) {
            // Emitters are gathered only when fogParticle is set, so EnableFog checks for null
            // before using them.
            emitters = fogParticle.GetComponentsInChildren<ParticleEmitter> ();
            for (int i = 0; i < emitters.Length; i++) {
                emitters [i].emit = false;
            }
        }
    }

    void Update ()
    {
        if (MainGame.Instance.Fog) {
            if (RenderSettings.fogDensity != fogDensity) {
                // Each frame closes the fraction Time.deltaTime of the remaining gap: at 60 fps,
                // moving from 0 toward 0.02 gives about 0.00033 after the first frame, approaching
                // the target ever more slowly.
                RenderSettings.fogDensity = Mathf.Lerp (RenderSettings.fogDensity, fogDensity, Time.deltaTime);
            }
        } else {
            if (RenderSettings.fogDensity != defaultFogDensity) {
                RenderSettings.fogDensity = Mathf.Lerp (RenderSettings.fogDensity, defaultFogDensity, Time.deltaTime);
            }
        }
    }

    public void EnableFog (bool _enable)
    {
        MainGame.Instance.Fog = _enable;
        if (_enable) {
            if (emitters != null) {
                for (int i = 0; i < emitters.Length; i++) {
                    emitters [i].emit = true;
                }
            }
            // On the Fast quality level and below, only density changes, because Update still
            // eases it while color, distances and mode keep their previous values.
            if(QualitySettings.currentLevel>QualityLevel.Fast)
            {
                RenderSettings.fogColor = fogColor;
                RenderSettings.fogStartDistance = fogStart;
                RenderSettings.fogEndDistance = fogEnd;
                RenderSettings.fogMode = fogMode;
            }
            for (int i = 0; i < MainGame.Instance.targets.Count; i++) {
                if (MainGame.Instance.targets [i].teamId != MainGame.Instance.minePlayer.teamId) {
                    // Each target on another team than minePlayer moves 100 units past the level's
                    // minimum x, so with xMin of -50 it lands at (-150, 0, 0); turning fog off
                    // does not move them back.
                    MainGame.Instance.targets [i].mTrans.position = new Vector3 (LevelAttributes.Instance.bounds.xMin - 100, 0, 0);
                }
            }
        } else {
            if (emitters != null) {
                for (int i = 0; i < emitters.Length; i++) {
                    emitters [i].emit = false;
                }
            }
            RenderSettings.fogColor = defaultFogColor;
            RenderSettings.fogStartDistance = defaultFogStart;
            RenderSettings.fogEndDistance = defaultFogEnd;
            RenderSettings.fogMode = defaultFogMode;
        }
    }

    public void ChangeWeather (int WeatherType, int Param)
    {
        // Code 0 clears the flag without calling EnableFog, so emitters keep emitting and color
        // and mode stay while Update eases density back to the default.
        if (WeatherType == 0) {
            MainGame.Instance.wind = 0;
            MainGame.Instance.Fog = false;
            GameUI.Instance.SetWind (0);
        } else if (WeatherType == 1) {
            MainGame.Instance.wind = (float)Param;
            MainGame.Instance.windEffect.windPower = MainGame.Instance.wind;
            GameUI.Instance.SetWind (Param);
        } else if (WeatherType == 2) {
            // Any nonzero Param turns fog on.
            EnableFog (Param != 0);
        } else if (WeatherType == 4) {
            // Codes other than 0, 1, 2 and 4 do nothing.
            if (PlayerCreator.Instance.PvEMode == ePVEMode.EDF) {
                // The object is looked up by its root-level path in the scene hierarchy.
                GameObject go = GameObject.Find ("/CH_LP_Giant");
                Giant giant = go.GetComponent<Giant> ();
                giant.PlayAttack ();
                MainGame.Instance.SetCameraViewAll (-1f);
            }
            else
            GameCamera.main.animation.Play ("CameraShake_Explosion");
        }
    }
}
