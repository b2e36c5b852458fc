/*
 * Starts a scenario chapter by handing its configured URL and start label to the title screen.
 */
using UnityEngine;
using UnityEngine.UI;

using Utage;

//シナリオチャプタの開始
[AddComponentMenu("Utage/TemplateUI/StartChapter")]
public class UtageUguiStartChapter : MonoBehaviour
{
    public UtageUguiTitle title;	//タイトル画面
    public string chapterUrl;		//開始チャプターURL
    public string startLabel;		//開始ラベル

    //チャプタを開始
    public void OpenChapter()
    {
        title.OnTapStartCapter(chapterUrl,startLabel);
    }
}
