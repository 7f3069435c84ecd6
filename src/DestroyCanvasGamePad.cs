/*
 * Sets up the on-screen gamepad canvas once at Start from PlayerPrefs. If "NoTouchGamePad" is
 * absent, it restores each child's saved position and the canvas scale and sets the "TextShowHide"
 * label to "HIDE". If the key exists, the canvas is deactivated (setting mode) or destroyed, and
 * the label is set to "SHOW".
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DestroyCanvasGamePad : MonoBehaviour
{
    /// <summary>
    /// When true, a disabled gamepad is deactivated rather than destroyed, so the object stays in
    /// the scene.
    /// </summary>
    public bool isInSettingMode = false;
    
    private float originalScaler;

    // Start is called before the first frame update
    void Start()
    {
        if (!PlayerPrefs.HasKey("NoTouchGamePad"))
        {
            foreach (Transform child in transform)
            {
                if (PlayerPrefs.HasKey(child.name))
                {
                    // Saved as "x,y,z" under the child's name and parsed with invariant culture,
                    // so "120.5,80,0" becomes (120.5, 80, 0).
                    string filePosition = PlayerPrefs.GetString(child.name);
                    string[] readPos = filePosition.Split(',');
                    child.position = new Vector3(float.Parse(readPos[0], CultureInfo.InvariantCulture), float.Parse(readPos[1], CultureInfo.InvariantCulture), float.Parse(readPos[2], CultureInfo.InvariantCulture));
                }
            }

            if (PlayerPrefs.HasKey("GamePadScaler"))
            {
                
                GetComponent<CanvasScaler>().scaleFactor = PlayerPrefs.GetFloat("GamePadScaler");
            }
            else
            {
                // With no saved scale, width 1920 gives 2.5 and width 1280 gives 1.8.
                if (Screen.width > 1900)
                    GetComponent<CanvasScaler>().scaleFactor = 2.5f;
                else
                    GetComponent<CanvasScaler>().scaleFactor = 1.8f;
            }

            GameObject SHobj = GameObject.Find("TextShowHide");
            if (SHobj != null)
                SHobj.GetComponent<Text>().text = "HIDE";  

        }
        else
        {
            if (isInSettingMode)
            {
                gameObject.SetActive(false);
            }
            else
            {
                Destroy(gameObject);
            } 

            // Destroy takes effect at frame end, so this label update still runs.
            GameObject SHobj = GameObject.Find("TextShowHide");
            if (SHobj != null)
            {
                SHobj.GetComponent<Text>().text = "SHOW";
            }    
        }
    }
}
