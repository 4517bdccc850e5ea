/*
 * Button that turns its inspector-chosen SCENE into a scene name at Start and, on click, loads it
 * directly or through the loading scene.
 */
using UnityEngine;

public class btn_loadScene : btn_click_effect{

    public enum SCENE { HOME, CHOISE, GAME1, GAME2, GAME3 };
    public SCENE scene;
    /// <summary>
    /// Kept if Start has not run before a click.
    /// </summary>
    private string strScene = "home";

    void Start()
    {
        switch(scene)
        {
            case SCENE.HOME:
                strScene = "home";
                break;
            case SCENE.CHOISE:
                strScene = "choise";
                break;
            case SCENE.GAME1:
                strScene = "game1";
                break;
            case SCENE.GAME2:
                strScene = "game2";
                break;
            case SCENE.GAME3:
                strScene = "game3";
                break;
        }
    }

	public override void OnClicked()
    {
        // Set before either branch, so it holds the target whichever load runs.
        Loading.nextScene = strScene;
        // Home always loads directly. Others go via loading only while NADMOB is below 4: 3 goes
        // via loading, 4 loads directly.
        if (strScene != "home" && Loading.NADMOB < 4)
            Application.LoadLevel("loading");
        else
            Application.LoadLevel(strScene);
    }
}
