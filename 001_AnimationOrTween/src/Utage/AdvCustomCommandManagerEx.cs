/*
 * Registers two custom script commands with the Utage engine. OnBootInit hooks CreateCustomCommand
 * into AdvCommandParser, which maps the ids DebugLog and TitleName to command objects. Each
 * command reads its Text cell when parsed; DebugLog writes it to the Unity log and TitleName puts
 * it into the text component assigned in the inspector.
 */
using UnityEngine;

namespace Utage
{
    public class AdvCustomCommandManagerEx : AdvCustomCommandManager
    {
        [SerializeField]
        private UguiNovelText titleNameText;

        public override void OnBootInit()
        {
            AdvCommandParser.OnCreateCustomCommnadFromID += CreateCustomCommand;
        }

        //コマンド名文字参照へ
        public void CreateCustomCommand(string id, StringGridRow row, AdvSettingDataManager dataManager, ref AdvCommand command)
        {
            // Any other id leaves command as it was passed in.
            switch (id)
            {
                case "DebugLog":
                    command = new AdvCommandDebugLog(row);
                    break;

                case "TitleName":
                    command = new AdvCommandTitleName(row, titleNameText);
                    break;
            }
        }
    }

    //カスタムコマンド デバッグメッセージ用(unity側)
    public class AdvCommandDebugLog : AdvCommand
    {
        string log = string.Empty;
        public AdvCommandDebugLog(StringGridRow row) : base(row)
        {
            log = ParseCell<string>(AdvColumnName.Text);
        }

        public override void DoCommand(AdvEngine engine)
        {
            Debug.Log(log);
        }
    }

    //カスタムコマンド 名前エリア用
    public class AdvCommandTitleName : AdvCommand
    {
        string title = string.Empty;
        UguiNovelText titleNameObject;

        public AdvCommandTitleName(StringGridRow row, UguiNovelText obj) : base(row)
        {
            title = ParseCell<string>(AdvColumnName.Text);
            titleNameObject = obj;
        }

        public override void DoCommand(AdvEngine engine)
        {
            // When no text component was assigned, the command does nothing.
            if (titleNameObject != null)
            {
                titleNameObject.text = title;
            }
        }
    }
}
