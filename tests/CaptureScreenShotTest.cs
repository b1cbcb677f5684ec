/*
 * Presses the capture button twice against the stub Unity. Each round must write the screenshot,
 * log a media scan of it, take at least one second, and then show the popup with the expected
 * texts and image size. Frames are pumped by hand until the popup is active or five seconds pass.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/****
 * ボタンからスクショ、スキャン、ポップアップまでのテスト
 ****/

public class CaptureScreenShotTest
{
    [Fact]
    public void CaptureOpensSharePopupWithScreenShotAfterScan()
    {
        // A fresh random folder keeps a src.png left over from another run from satisfying
        // File.Exists.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string png = Application.persistentDataPath + "/Img/src.png";
        var log = new StringWriter();
        // The stub's Debug.Log and Android calls write to Console, so redirecting it lets the
        // scanFile call be checked.
        Console.SetOut(log);

        var ui = new GameObject();
        var popup = ui.AddComponent<PopupInit>();
        popup.Popup = new GameObject();
        popup.TitleText = ui.AddComponent<Text>();
        popup.MessageText = ui.AddComponent<Text>();
        popup.ScreenShotImage = ui.AddComponent<RawImage>();
        var manager = new GameObject().AddComponent<CaptureScreenShotManager>();

        //2回目もisSaveが戻って1秒待つこと
        for (int i = 0; i < 2; i++)
        {
            // Resets the popup, image and log so the previous round's results cannot pass this
            // round's asserts.
            popup.Popup.SetActive(false);
            popup.ScreenShotImage.texture = null;
            log.GetStringBuilder().Clear();
            var clock = Stopwatch.StartNew();
            manager.CaptureScreenShot();
            while (!popup.Popup.activeSelf && clock.Elapsed.TotalSeconds < 5)
            {
                MonoBehaviour.RunFrame();
                Thread.Sleep(16);
            }

            Assert.True(popup.Popup.activeSelf);
            Assert.True(clock.Elapsed.TotalSeconds >= 1);
            Assert.True(File.Exists(png));
            // The stub prints string[] arguments in brackets, so this matches a scan of the png
            // path with the image/png type.
            Assert.Contains(log.ToString().Split('\n'), line => line.Contains("MediaScannerConnection.scanFile(") && line.Contains("[" + png + "], [image/png]"));
            Assert.Equal("シェアしてブースト！", popup.TitleText.text);
            Assert.StartsWith("SNSにシェアすると", popup.MessageText.text);
            Assert.Equal(640, popup.ScreenShotImage.texture.width);
            Assert.Equal(360, popup.ScreenShotImage.texture.height);
            // Removing the file makes the second round prove that the screenshot is written again.
            File.Delete(png);
        }
    }
}
