/*
 * Manager for the Museo level; it keeps the base behaviour and only supplies its id and title.
 */
using Pridarix;
using UnityEngine;

public class SceneManager_Museo : SceneManagerBase
{

    // variabili private e di stato
    public override AppStatus.LevelsEnum SceneId { get { return AppStatus.LevelsEnum.Museo; } }
    public override string Title { get { return "Museo"; } }
}
