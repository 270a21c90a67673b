/*
 * Drives the start menu, switching between the main, puzzles, arcade, settings and about windows
 * and tracking which one is open in sState. Awake shows the main window and hides the rest. Start
 * then asks WApi for an update check, whose JSON reply arrives in checkForUpdateCallback. Each
 * menu command records the new state and animates the windows. The Escape key reads sState to pick
 * the matching back command, or quits from the main window.
 */
using UnityEngine;
using SimpleJSON;

public class StartSceneController : BaseSceneController
{
    public GameObject wMain;
    public GameObject wPuzzles;
    public GameObject wArcade;
    public GameObject wSettings;
	public GameObject wAbout;

    /// <summary>
    /// Must match the window on screen, because Update uses it to choose the Escape action; every
    /// command below sets it alongside its window change.
    /// </summary>
    public StartScreenState sState;

	public AudioClip click;

	// Use this for initialization
	void Start () 
    {
		sState = StartScreenState.Main;
		GetComponent<WApi>().checkForUpdates("bae", checkForUpdateCallback);
	}

	void Awake()
	{
        ShowWindow(wMain.transform);
        HideWindow(wAbout.transform);
        HideWindow(wPuzzles.transform);
        HideWindow(wArcade.transform);
        HideWindow(wSettings.transform);
    }

	// Update is called once per frame
	void Update () 
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
			if(sState == StartScreenState.Main)
			{
				GA.API.Design.NewEvent("exit");
				Application.Quit();
			}
			else if(sState == StartScreenState.Puzzle)
			{
				cmdPuzzleBack();
				tk2dUIAudioManager.Instance.Play(click);
			}
			else if(sState == StartScreenState.Arcade)
			{
				cmdArcadeBack();
				tk2dUIAudioManager.Instance.Play(click);
			}
			else if(sState == StartScreenState.Settings)
			{
				cmdSettingsBack();
				tk2dUIAudioManager.Instance.Play(click);
			}
			else if(sState == StartScreenState.About)
			{
				cmdAboutBack();
				tk2dUIAudioManager.Instance.Play(click);
			}
        }
	}

    private void checkForUpdateCallback(JSONNode json)
    {
        Debug.Log("checkForUpdateCallback");
        Debug.Log(json.ToString());

        // Reads the build number from the data.content.build path of the response and compares it
        // with the local game version.
        int value = json["data"]["content"]["build"].AsInt;

        if (value > IxnenoMeta.gameVersion)
        {
        }
    }

    private void cmdGetUpdate()
    {
        Debug.Log("GET UPDATE");
    }

    private void cmdIgnoreUpdate()
    {
        Debug.Log("Ignore UPDATE");
    }

	private void cmdShowPuzzles()
	{
		sState = StartScreenState.Puzzle;
		AnimateHideWindow( wMain.transform);
        AnimateShowWindow(wPuzzles.transform);
	}

	private void cmdAbout()
	{
		sState = StartScreenState.About;
		AnimateHideWindow( wMain.transform);
		AnimateShowWindow( wAbout.transform);
	}

	private void cmdArcade()
	{
		sState = StartScreenState.Arcade;
		AnimateHideWindow( wMain.transform);
		AnimateShowWindow( wArcade.transform);
	}

    public void cmdSettings()
    {
        sState = StartScreenState.Settings;
	    AnimateHideWindow(wMain.transform);
        AnimateShowWindow( wSettings.transform);

    }

    public void cmdCutscene()
    {
        CutsceneSceneController.LoadPuzzle("1");
    }

	private void cmdPuzzleBack()
	{
		
		AnimateHideWindow( wPuzzles.transform);
        AnimateShowWindow( wMain.transform);
		sState = StartScreenState.Main;
	}

	private void cmdArcadeBack()
	{
		
		AnimateHideWindow( wArcade.transform);
        AnimateShowWindow( wMain.transform);
		sState = StartScreenState.Main;
	}

    private void cmdSettingsBack()
    {
        // Saves GameData first, so settings changed in this window are written whenever it is left
        // through this method, including via Escape.
        GameData.saveData();
        AnimateHideWindow(wSettings.transform);
        AnimateShowWindow( wMain.transform);
        sState = StartScreenState.Main;
    }

	private void cmdAboutBack()
	{
		
		AnimateHideWindow(wAbout.transform);
        AnimateShowWindow( wMain.transform);
		sState = StartScreenState.Main;
	}

    private void cmdFeedback()
    {
        // Leaves the menu entirely by loading another scene; cmdHighscores works the same way.
        Application.LoadLevel("feedback");
    }

    private void cmdWebsite()
    {
        Application.OpenURL("http://puzzlegames.example/");
    }

    private void cmdHighscores()
    {
        Application.LoadLevel("highscores");
    }


}
