/*
 * Lists the scene names passed to TG_ChangeScreen, which loads and checks scenes by these strings.
 * Each value must match a scene name in the build exactly, or Unity cannot load it.
 */
using UnityEngine;

public class TG_SceneNames
{
	public static readonly string MAINMENU = "TG_MainMenu";
	/// <summary>
	/// Unlike the other names, this one has no TG_ prefix.
	/// </summary>
	public static readonly string LEVELEDITOR = "LevelEditorScene";
	public static readonly string WORLDMAP = "TG_WorldMap";
	public static readonly string BATTLESCENE = "TG_BattleScene";
	public static readonly string GAMEOVER = "TG_GameOver";
	public static readonly string EVENTEDITOR = "TG_EventEditor";
	public static readonly string SCENARIOEDITOR = "TG_ScenarioEditor";
	public static readonly string EDITOR_MAINMENU = "TG_EditorMainMenu";
	public static readonly string ENDEXPOSCENE = "TG_EndExpoScene";
	public static readonly string SPLASHSCENE = "TG_SplashScene";
	public static readonly string INITSCENE = "TG_InitScene";
	public static readonly string TRAILERSCENE = "TG_TrailerScene";
}
