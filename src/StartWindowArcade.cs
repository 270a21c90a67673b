/*
 * Holds the arcade setup chosen on the start menu: ball count, difficulty and game length. Start
 * loads the last values from GameData. Each arrow command steps one value with wrap-around and
 * refreshes the labels. cmdArcadePlay saves the choices, passes them on as a tag and loads the
 * main scene.
 */
using UnityEngine;

public class StartWindowArcade : MonoBehaviour {

    /// <summary>
    /// These initial values are replaced in Start by the saved ones.
    /// </summary>
    private int arcadeCount = 4;
    private int arcadeDiff = 1;
    private int arcadeLen;
    private int arcadeDiffMax = 3;
    private int arcadeLenMax = 2;

    public tk2dTextMesh txtArcadeCount;
    public tk2dTextMesh txtArcadeDiff;
    public tk2dTextMesh txtArcadeLen;

    void Start()
    {
        // load last settings
        arcadeCount = GameData.getLastArcadeCount();
        arcadeDiff = GameData.getLastArcadeDiff();
        arcadeLen = GameData.getLastArcadeLength();

        updateArcadeText();
    }


    public void cmdArcadeBallsBack()
    {
        // The count cycles through 4, 6 and 8: from 4, going back gives 2, which wraps to 8.
        arcadeCount -= 2;
        if (arcadeCount < 4)
        {
            arcadeCount = 8;
        }

        updateArcadeText();
    }

    public void cmdArcadeBallsForward()
    {
        arcadeCount += 2;
        if (arcadeCount > 8)
        {
            arcadeCount = 4;
        }

        updateArcadeText();
    }

    public void cmdArcadeDifficultyBack()
    {
        arcadeDiff -= 1;
        // Difficulty cycles from 0 to arcadeDiffMax; from 0, going back gives -1, which wraps to
        // 3.
        if (arcadeDiff < 0)
        {
            arcadeDiff = arcadeDiffMax;
        }

        updateArcadeText();
    }

    public void cmdArcadeDifficultyForward()
    {
        arcadeDiff += 1;
        if (arcadeDiff > arcadeDiffMax)
        {
            arcadeDiff = 0;
        }

        updateArcadeText();
    }

    public void cmdArcadeLengthBack()
    {
        arcadeLen -= 1;
        if (arcadeLen < 0)
        {
            arcadeLen = arcadeLenMax;
        }

        updateArcadeText();
    }

    public void cmdArcadeLengthForward()
    {
        arcadeLen += 1;
        if (arcadeLen > arcadeLenMax)
        {
            arcadeLen = 0;
        }

        updateArcadeText();
    }

    public void cmdArcadePlay()
    {
        
        GameData.setLastArcadeCount(arcadeCount);
        GameData.setLastArcadeDiff(arcadeDiff);
        GameData.setLastArcadeLength(arcadeLen);
        GameData.saveData();

        // Encodes the setup as arcade:count:difficulty:length, so 6 balls, Hard and Long give
        // arcade:6:2:1; the same string goes to WStatic and to the analytics event.
        string tag = string.Format("arcade:{0}:{1}:{2}", arcadeCount, arcadeDiff, arcadeLen);
        WStatic.setNextParams(tag);


        // track this game opening for Game Analytics
        GA.API.Design.NewEvent(tag);

        Application.LoadLevel("main");
    }

    public void updateArcadeText()
    {
        txtArcadeCount.text = arcadeCount.ToString();

        string strDiff = string.Empty;
        switch (arcadeDiff)
        {
            case 0:
                strDiff = "Easy";
                break;
            case 1:
                strDiff = "Medium";
                break;
            case 2:
                strDiff = "Hard";
                break;
            case 3:
            // Any value outside 0 to 2, not only 3, shows as Insane; the length label likewise
            // falls back to Endless.
            default:
                strDiff = "Insane";
                break;
        }

        txtArcadeDiff.text = strDiff;

        string strLen = string.Empty;

        switch (arcadeLen)
        {
            case 0:
                strLen = "Short";
                break;
            case 1:
                strLen = "Long";
                break;
            case 2:
            default:
                strLen = "Endless";
                break;
        }

        txtArcadeLen.text = strLen;
    }
}
