/*
 * Builds a small scene holding the share popup and the capture manager, presses the capture button
 * once, then pumps stub frames about every 16 ms until the popup shows, and prints its text and
 * image size.
 */
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/****
 * Unityの代わり: シーンを組み、ボタンを押し、フレームを回す
 ****/

var ui = new GameObject();
var popup = ui.AddComponent<PopupInit>();
popup.Popup = new GameObject();
// A new GameObject starts active, so without this the wait loop would end before any frame ran.
popup.Popup.SetActive(false);
popup.TitleText = ui.AddComponent<Text>();
popup.MessageText = ui.AddComponent<Text>();
popup.ScreenShotImage = ui.AddComponent<RawImage>();

var manager = new GameObject().AddComponent<CaptureScreenShotManager>();
manager.CSButton = new GameObject();
manager.CaptureScreenShot(); //ボタンを押す

//約60fpsでポップアップが出るまで回す
while (!popup.Popup.activeSelf)
{
    MonoBehaviour.RunFrame();
    Thread.Sleep(16);
}

Console.WriteLine("title: " + popup.TitleText.text);
Console.WriteLine("message: " + popup.MessageText.text);
Console.WriteLine("image: " + popup.ScreenShotImage.texture.width + "x" + popup.ScreenShotImage.texture.height);
Console.WriteLine("screenshot: " + Application.persistentDataPath + "/Img/src.png");
