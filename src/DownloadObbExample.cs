/*
 * Blocks the game until the Android expansion (OBB) file is present, then loads the next scene.
 * Off Android it sets a warning key, hides the button and loads the next scene at once. On
 * Android, Start resolves the expansion path. A null path shows the SD card error and hides the
 * button. If the main OBB already exists, loadLevel starts immediately; if not, the explanation is
 * shown and loading waits for DownloadButtonHit, which asks the downloader to fetch and starts the
 * same coroutine. loadLevel polls each frame until the main file appears, loads it once through
 * WWW, then switches scenes.
 */
using System.Collections;
using UnityEngine;

//Example script to handle OBB files on Android.
//Put this script in a scene to block your game until the OBB
//is fetched.
public class DownloadObbExample : MonoBehaviour
{
	private string expPath;
	private string logtxt = "";
	private bool alreadyLogged;
    private bool downloadStarted;

    public UILocalize explanationLabel;
    public GameObject button;

    private const string ExplanationKey = "OBBExplanation";
    private const string SdCardErrorKey = "OBBSdCardError";
    private const string AndroidWarning = "OBBOnlyOnAndroid";

    private string nextScene = "MainMenu";
    void log(string t)
    {
        // Every message is appended to logtxt with a newline and also printed with a MYLOG prefix.
        logtxt += t + "\n";
        print("MYLOG " + t);
    }

    void Start ()
	{
        if (!GooglePlayDownloader.RunningOnAndroid())
        {
            explanationLabel.key = AndroidWarning;
            button.SetActive(false);
            Application.LoadLevel(nextScene);
            return;
        }

        expPath = GooglePlayDownloader.GetExpansionFilePath ();
		if (expPath == null) {
            explanationLabel.key = SdCardErrorKey;
            button.SetActive(false);
         
		} else {
			string mainPath = GooglePlayDownloader.GetMainOBBPath (expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath (expPath);

			if (!alreadyLogged) {
				alreadyLogged = true;
				log ("expPath = " + expPath);
				log ("Main = " + mainPath);
                if (mainPath != null)
				    log ("Main = " + mainPath.Substring (expPath.Length));
                if(mainPath != null)
				    StartCoroutine (loadLevel ());
			}
			if (mainPath == null) {
                explanationLabel.key = ExplanationKey;
			}
		}
	}
    
    public void DownloadButtonHit()
    {
        GooglePlayDownloader.FetchOBB();

        StartCoroutine(loadLevel());
    }

    protected IEnumerator loadLevel()
    {
        string mainPath;
        do
        {
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			log ("waiting mainPath " + mainPath);
			yield return 0;
		} while (mainPath == null);

        // loadLevel can be started by both Start and the button, so this flag lets only the first
        // coroutine past the polling loop do the load.
        if (!downloadStarted)
        {
            downloadStarted = true;
            // The local OBB path becomes a file URI so WWW reads it from disk; version 0 is passed
            // as the cache version.
            string uri = "file://" + mainPath;
            log("downloading " + uri);
            WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
            yield return www;
            // On error the message is only logged and the scene stays where it is.
            if (www.error != null)
            {
                log("wwww error " + www.error);
            }
            else
            {
                Application.LoadLevel(nextScene);
            }
  
        }

    }
	
}
