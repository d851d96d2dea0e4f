/*
 * Manager for the Main level: activates whichever of its three editor-assigned sub-scene objects
 * matches AppStatus.SubSceneId and hides the others.
 */
using Pridarix;
using UnityEngine;

public class SceneManager_Main : SceneManagerBase
{
    // variabili pubbliche per assegnamento lato editor
    public GameObject SubScene_Home;
    public GameObject SubScene_Scheda_About;
    public GameObject SubScene_Scheda_Credits;

    // variabili private e di stato
    public override AppStatus.LevelsEnum SceneId { get { return AppStatus.LevelsEnum.Main; } }
    public override string Title { get { return "MAIN"; } }

    public override void SubSceneChange()
    {
        // Each object must be assigned in the editor; when SubSceneId is None, all three are
        // hidden.
        SubScene_Home.SetActive(AppStatus.SubSceneId == AppStatus.SubSceneEnum.Home);
        SubScene_Scheda_About.SetActive(AppStatus.SubSceneId == AppStatus.SubSceneEnum.Scheda_About);
        SubScene_Scheda_Credits.SetActive(AppStatus.SubSceneId == AppStatus.SubSceneEnum.Scheda_Credits);

        base.SubSceneChange();
    }
}
