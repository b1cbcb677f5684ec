/*
 * Fills the share popup with a title and message, loads a saved screenshot from the Img folder
 * under persistentDataPath into its image, then shows it.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/****
 * シェア用ポップアップ。UIにアタッチしておく
 ****/

public class PopupInit : SMonoBehaviour<PopupInit>
{
    public GameObject Popup; //ポップアップ本体

    public Text TitleText; //タイトル

    public Text MessageText; //メッセージ

    public RawImage ScreenShotImage; //スクショ表示用

    //ポップアップの内容を更新して表示
    public void OnPopupUpdate(string[] param, string fileName, GameObject button, int index)
    {
        TitleText.text = param[0];
        MessageText.text = param[1];

        //スキャンしたスクショを読み込む
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/Img/" + fileName));
        ScreenShotImage.texture = texture;

        // Activation comes last, so if the file is missing or param has fewer than two entries,
        // the call throws and the popup stays hidden.
        Popup.SetActive(true);
    }
}
