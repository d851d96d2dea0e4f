/*
 * Holds application-wide static state: language, current and last scene, sub-scene, exploration
 * modes, open point of interest and the active SceneManagerBase. The static constructor fills
 * defaults and calls Setup, whose body runs once per process because Initialized is never reset.
 * Setup ends with StartScene(null), which binds any scene manager already loaded. StartScene
 * either reapplies sub-scenes of the current scene or starts an asynchronous level load.
 * ShowLoader and HideLoader toggle the manager's WaitingManager around that load.
 */
using System.Collections.Generic;
using Pridarix;
using UnityEngine;

/// <summary> Classe statica che gestisce applicazione in tutte le istanze. </summary>
public static class AppStatus
{
    // dichiarazioni
    public enum LevelsEnum { None = -1, Main = 0, Museo = 1, MuseoGLES2 = 1 };
    public enum ModeExplorationEnum { Explore360, Walk }
    public enum SubSceneEnum { None = -1, Home, Scheda_About, Scheda_Credits }

    // variabili 
    public static bool Initialized { get; private set; }
    public static string Language { get; set; }
    public static List<string> Languages { get; private set; }

    public static bool IsTouchDevice { get; private set; }

    // scena corrente
    public static LevelsEnum SceneIdLast { get; set; }
    /// <summary>
    /// SceneId is None until a SceneManagerBase is registered, because it is read from that
    /// manager.
    /// </summary>
    public static LevelsEnum SceneId { get { return SceneManager != null ? SceneManager.SceneId : LevelsEnum.None; } }
    public static SubSceneEnum SubSceneId { get; set; }
    public static SceneManagerBase SceneManager { get; set; }

    public static List<string> SceneCommandsQueue { get; private set; }

    // gestione elementi runtime
    public static ModeExplorationEnum ModeExploration { get; set; }
    public static bool ModeTransparent { get; set; }
    public static bool ModeHeatRecovery { get; set; }
    public static bool navMeshesTainted = false;

    // gestione UI
    public static string CurrentPoiId { get; set; }
    public static bool IsPoiOpened { get { return Utility.IsNotEmpty(CurrentPoiId); } }
    
    static AppStatus()
    {
        SceneCommandsQueue = new List<string>();
        
        // default values
        Languages = new List<string>(new[] { "ita", "eng", "deu", "lad" });
        IsTouchDevice = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
        Setup();
    }

    /// <summary> Inizializza/Inizializza applicazione. </summary>
    public static void Setup()
    {
        if (Initialized)
            return;
        
        Initialized = true;
        // Language defaults to the first entry of Languages, which the static constructor fills
        // before calling Setup.
        Language = Languages[0];

        SceneManager = null;

        SceneIdLast = LevelsEnum.None;
        
        ModeExploration = ModeExplorationEnum.Walk;
        ModeTransparent = false;
        ModeHeatRecovery = false;

        Utility.ScaleFontBaseDpiSetup(50f);

        SubSceneId = SubSceneEnum.Home;

        StartScene(null);
    }

    /// <summary> Applica lo start della scena e lancia il manager. </summary>
    public static void StartScene(LevelsEnum? newSceneId)
    {
        // With null, the id comes from a SceneManagerBase found in the loaded scene; if none
        // exists, newSceneId stays null and the method returns early below.
        if (newSceneId == null)
        {
            SceneManager = MonoBehaviour.FindObjectOfType<SceneManagerBase>();
            if (SceneManager != null)
            {
                var id = SceneId;
                SceneIdLast = id;
                newSceneId = id;
            }
        }

        // Asking for the scene already shown only reapplies the sub-scene layout and does not
        // reload the level.
        if (newSceneId == SceneId)
        {
            SceneManager.SubSceneChange();
            return;
        }

        SceneIdLast = SceneId;

        if (newSceneId == null)
            return;

        CurrentPoiId = null;
        SubSceneId = SubSceneEnum.Home;

        // fade in overlay waiting e tolgo loader account in uscita
        ShowLoader(null);

        // The level is loaded by build index, which is the enum's numeric value.
        Application.LoadLevelAsync((int)newSceneId);
    }

    /// <summary> Visualizza icona waiting se esce da game mode normale (Non overlay menu da main). </summary>
    public static void ShowLoader(LevelsEnum? newSceneId)
    {
        // The null passed by StartScene never equals the non-nullable SceneId, so that call always
        // goes on to enable the waiting display.
        if (newSceneId == SceneId)
            return;

        if (SceneManager != null)
        {
            if (SceneManager.waitingManager != null)
                SceneManager.waitingManager.enabled = true;
        }
    }

    public static void HideLoader()
    {
        if (SceneManager != null)
        {
            if (SceneManager.waitingManager != null)
                SceneManager.waitingManager.enabled = false;
        }
    }
}
