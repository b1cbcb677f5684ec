/*
 * Takes a screenshot when a button calls CaptureScreenShot, asks Android's media scanner to index
 * the saved PNG, then opens a share popup through PopupInit. CaptureScreenShot starts a coroutine
 * that requests the capture, yields one frame, then starts ScanMedia. ScanMedia reaches the
 * Android context through JNI, calls MediaScannerConnection.scanFile, waits, and passes the file
 * name and CSButton to PopupInit.Instance. The isSave flag is shared between these steps: it is
 * set during the wait and cleared at the end so the next capture waits again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.IO;
using UnityEngine.UI;

/****
 * UIにPopupInitをアタッチしておく必要あります
 ****/

public class CaptureScreenShotManager : SMonoBehaviour<CaptureScreenShotManager>
{
    [DllImport("__Internal")] private static extern void _PlaySystemShutterSound(); //スクリーンショット保存時のSE

    [DllImport("__Internal")] private static extern void _WriteImageToAlbum (string path); //高解像度用のDLL参照元不明だが今回は使わない

    /// <summary>
    /// ScanMedia builds its scan path from this name, and ShareScreenShot passes it to the popup.
    /// </summary>
    private const string temporaryScreenshotFilename = "src.png"; //テンポラリ

    /// <summary>
    /// Handed to OnPopupUpdate with every popup request.
    /// </summary>
    public GameObject CSButton; //ポップアップの非配置時置き場用ボタン

    private bool isSave = false; // スクショ保存完了確認用フラグ

    //ボタンを押すとスクショ開始
    public void CaptureScreenShot()
    {
        Debug.Log("CaptureScreenShot ()");
        // Runs as a coroutine so the capture and the later waits can span several frames.
        StartCoroutine(AndroidCaptureScreenShot());
    }

    IEnumerator AndroidCaptureScreenShot()
    {
        //Unityの関数でスクショ取得
        Application.CaptureScreenshot("/Img/src.png");

        yield return 0; // To prevent half size screenshot

        // Starts rather than yields the coroutine, so AndroidCaptureScreenShot ends without
        // waiting for the scan or the popup.
        StartCoroutine(ScanMedia(temporaryScreenshotFilename));
    }

    IEnumerator ScanMedia(string fileName)
    {
        // Each Java proxy is in a using block so its JNI reference is released when the coroutine
        // leaves the block.
        using (AndroidJavaClass jcUnityPlayer
               = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject joActivity
                   = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject joContext
                       = joActivity.Call<AndroidJavaObject>("getApplicationContext"))
                {
                    using (AndroidJavaClass jcMediaScannerConnection
                           = new AndroidJavaClass("android.media.MediaScannerConnection"))
                    {
                        using (AndroidJavaClass jcEnvironment
                               = new AndroidJavaClass("android.os.Environment"))
                        {
                            using (AndroidJavaObject storageRoot
                                   = jcEnvironment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
                            {
                                var path = Application.persistentDataPath + "/Img/" + fileName;
                                Debug.Log("search path : " + path);

                                // Passing null as the callback means no completion notice comes
                                // back from the scanner.
                                jcMediaScannerConnection.CallStatic(
                                    "scanFile",
                                    joContext,
                                    new string[] { path },
                                    new string[] { "image/png" },
                                    null);

                                // The body runs once, because isSave is set after the first wait,
                                // so the popup opens about one second after the scan request.
                                while (!isSave)
                                {
                                    //スクリーンショットを撮影後、保存完了まで待つ（Unity使えないので）
                                    yield return new WaitForSeconds(1);
                                    isSave = true;
                                }
                                //ポップアップ生成
                                string[] param = { "シェアしてブースト！", "SNSにシェアすると\n1分間生産スピードが\n2倍にアップする\nブルーレイBOXがもらえる！", string.Empty, "screenshot" };
                                PopupInit.Instance.OnPopupUpdate(param, fileName, CSButton, 0);
                            }
                        }
                    }
                }
            }
        }
        // Cleared so the next capture goes through the one-second wait again.
        isSave = false;
    }

    void ShareScreenShot()
    {
        // Same parameters as in ScanMedia, but the popup opens at once with no capture or scan.
        string[] param = { "シェアしてブースト！", "SNSにシェアすると\n1分間生産スピードが\n2倍にアップする\nブルーレイBOXがもらえる！", string.Empty, "screenshot" };
        PopupInit.Instance.OnPopupUpdate(param, temporaryScreenshotFilename, CSButton, 0);
    }

    private string TemporaryScreenshotPath()
    {
        return string.Empty;
    }

    IEnumerator WaitUntilFinishedWriting(System.Action callback)
    {
        // Polls once per frame until the file exists, then runs callback a single time.
        while(!File.Exists(TemporaryScreenshotPath()))
        {
            Debug.Log(">>>>> Temporary Screenshot have not been written yet.");
            yield return null;
        }

        Debug.Log(">>>> Temporary Screenshot have been Written.");

        callback();
    }
}
