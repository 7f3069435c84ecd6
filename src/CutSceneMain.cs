using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the level's opening cut scene: while it plays, the level sits on "CameraCutScene" with the
/// player frozen. After cutSceneLength seconds the screen cover hands the level to the player with
/// its "StartLevel" command, and the status turns "EndCutScene" (BossCutScene waits for it).
/// When ApplicationData.haveCutScene is false (Next from a level without one, a party's later turn),
/// no cut scene plays: a frame after LevelCamera.Start the main camera takes over and the status
/// turns "EndCutScene" at once, without the cover.
/// </summary>
public class CutSceneMain : MonoBehaviour
{
    public float cutSceneLength = 5f;
    private string cutSceneStatus = "PlayCutScene";

    void Start()
    {
        StartCoroutine(PlayCutScene());
    }

    IEnumerator PlayCutScene()
    {
        if (ApplicationData.haveCutScene)
        {
            yield return new WaitForSeconds(cutSceneLength);
            ApplicationData.ScreenCover("down", "StartLevel");
        }
        else
        {
            yield return null;
            GameObject.Find("LevelMain").GetComponent<LevelCamera>().SwitchToMainCamera();
        }
        cutSceneStatus = "EndCutScene";
    }

    public string GetCutSceneStatus()
    {
        return cutSceneStatus;
    }
}
