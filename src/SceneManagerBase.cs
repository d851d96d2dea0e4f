/*
 * Base for per-level scene managers. On Awake each one registers as AppStatus.SceneManager and
 * picks up its WaitingManager. OnEnable hides that loader and applies the current sub-scene, and a
 * completed level load hides the loader again. Escape goes through BackOrEscManager, which either
 * returns to Main's home or quits from there. Subclasses supply SceneId and Title and override
 * SubSceneChange to show their own sub-scene objects.
 */
using System.Collections;
using System.Collections.Generic;
using Pridarix;
using UnityEngine;

public abstract class SceneManagerBase : MonoBehaviour
{
    // variables pubbliche per di assegnamento nodi runtime
    public GameObject Node_Root;
    public GameObject Node_Explore360;
    public GameObject Node_ExploreWalk;

    // accessori
    public abstract AppStatus.LevelsEnum SceneId { get; }
    public abstract string Title { get; }
    public WaitingManager waitingManager { get; protected set; }

    /// <summary> Setup globale livello al caricamento. </summary>
    public virtual void Awake()
    {
        // setup globale applicazione
        AppStatus.Setup();
        // Registering here replaces any manager found earlier, so AppStatus.SceneId follows the
        // newly loaded level.
        AppStatus.SceneManager = this;

        waitingManager = GetComponent<WaitingManager>();

        if (Node_Root != null)
        {
        }
    }
    public virtual void OnEnable()
    {
        if ((waitingManager != null) && waitingManager.enabled)
            waitingManager.enabled = false;

        SubSceneChange();
    }

    public virtual void Start()
    {
        Utility.AutoScaleFont(this);

        SwitchModeExploration(null);

        StartCoroutine(SetupDelayed());
    }
    public virtual void OnDisable()
    {
    }

    public virtual void OnLevelWasLoaded(int level)
    {
        AppStatus.HideLoader();
    }

    public virtual void OnApplicationPause(bool pauseStatus)
    {
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown("escape"))
            BackOrEscManager();
    }
    
    public virtual void LateUpdate()
    {  
    }

    public void BackOrEscManager()
    {
        Debug.Log("BackOrEscClicked: CALLED");

        // Escape on Main's home screen quits. Anywhere else it resets to home and requests Main,
        // which only refreshes sub-scenes if Main is already loaded.
        if (AppStatus.SceneId == AppStatus.LevelsEnum.Main && AppStatus.SubSceneId == AppStatus.SubSceneEnum.Home)
        {
            Application.Quit();
            return;
        }

        AppStatus.SubSceneId = AppStatus.SubSceneEnum.Home;
        AppStatus.StartScene(AppStatus.LevelsEnum.Main);
    }

    public virtual void BackToMain()
    {
        AppStatus.StartScene(AppStatus.LevelsEnum.Main);
	}

    public virtual void SubSceneChange()
    {
    }


    
    protected IEnumerator SetupDelayed()
    {
        yield break;
    }
    
    public virtual void SwitchModeExploration(AppStatus.ModeExplorationEnum? newMode)
    {
        if (newMode != null && newMode == AppStatus.ModeExploration)
            return;
	}
}
