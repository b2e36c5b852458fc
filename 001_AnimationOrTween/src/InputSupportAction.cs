/*
 * Cleans the text of the UIInput on the same object. It removes line breaks and half- and
 * full-width spaces, cuts the text to maxLength characters, then, when isNgWord is set, masks each
 * listed word with one asterisk per character. The result is written back to the input and to
 * GameValue.tempString. The word list is parsed from the embedded JSON on first use and kept.
 */
using UnityEngine;

public class InputSupportAction : MonoBehaviour
{
    /// <summary>
    /// Counts characters after spaces and line breaks are removed, so "ab cd" counts as 4.
    /// </summary>
    public int maxLength = 11;
    public bool isNgWord = true;

    UIInput uiInput
    {
        get
        {
            return gameObject.GetComponent<UIInput>();
        }
    }
    private JsonObject _ng;
    private JsonObject ng
    {
        get
        {
            if (_ng == null)
            {
                // The JSON is parsed only once per component instance; later calls reuse the
                // parsed object.
                _ng = new JsonObject(ngJson);
            }
            return _ng;
        }
    }

    /// <summary>
    /// Only the "word" array is read; the "ver" field is not used here.
    /// </summary>
    const string ngJson = "{\"ver\":1,\"word\":[\"GM\",\"ＧＭ\",\"ＧM\",\"GＭ\",\"ゲームマスター\",\"ｹﾞｰﾑﾏｽﾀｰ\",\"管理人\",\"＠\",\"@\",\".jp\",\".ｊｐ\",\".com\",\".ＣＯＭ\",\"http\",\"ＨＴＴＰ\",\"ezweb\",\"ｅｚｗｅｂ\",\"softbank\",\"ｓｏｆｒｂａｎｋ\",\"docomo\",\"ｄｏｃｏｍｏ\",\"co.jp\",\"ne.jp\",\"出会い\",\"エッチ\",\"ｴｯﾁ\",\"えっち\",\"陰毛\",\"いんもう\",\"まんこ\",\"マンコ\",\"ﾏﾝｺ\",\"ま○こ\",\"マ○コ\",\"マソコ\",\"ﾏｿｺ\",\"おめこ\",\"オメコ\",\"ｵﾒｺ\",\"ヴァギナ\",\"ｳﾞｧｷﾞﾅ\",\"ちんこ\",\"ﾁﾝｺ\",\"チンコ\",\"ちんk\",\"チンk\",\"ちんちん\",\"チンチン\",\"ﾁﾝﾁﾝ\",\"ちんぽ\",\"ﾁﾝﾎﾟ\",\"チンポ\",\"ペニス\",\"ﾍﾟﾆｽ\",\"きんたま\",\"キンタマ\",\"ｷﾝﾀﾏ\",\"肉棒\",\"勃起\",\"ボッキ\",\"ﾎﾞｯｷ\",\"精子\",\"射精\",\"ザーメン\",\"ｻﾞｰﾒﾝ\",\"ざーめん\",\"セックス\",\"ｾｯｸｽ\",\"体位\",\"淫乱\",\"あなる\",\"アナル\",\"ｱﾅﾙ\",\"おっぱい\",\"ｵｯﾊﾟｲ\",\"何カップ\",\"手ブラ\",\"てぶら\",\"オナニ\",\"ｵﾅﾆ\",\"ベーション\",\"ﾍﾞｰｼｮﾝ\",\"しこしこ\",\"ｼｺｼｺ\",\"シコシコ\",\"脱げ\",\"ぬげ\",\"喘いで\",\"あえいで\",\"クンニ\",\"くんに\",\"ｸﾝﾆ\",\"パイズリ\",\"ﾊﾟｲｽﾞﾘ\",\"ぱいずり\",\"風俗\",\"ふうぞく\",\"デリヘル\",\"ﾃﾞﾘﾍﾙ\",\"そーぷ\",\"ｿｰﾌﾟ\",\"姦\",\"包茎\",\"ほうけい\",\"童貞\",\"処女\",\"性器\",\"乱交\",\"やりまん\",\"ばいぶ\",\"バイブ\",\"中出し\",\"スカトロ\",\"うんこ\",\"ｳﾝｺ\",\"うんち\",\"ウンコ\",\"パコパコ\",\"馬鹿\",\"バカ\",\"ﾊﾞｶ\",\"fuck\",\"FUCK\",\"ＦＵＣＫ\",\"不細工\",\"baka\",\"BAKA\",\"きちがい\",\"気違い\",\"ビッチ\",\"死ね\",\"死す\",\"自殺\",\"殺す\",\"殺してやる\",\"死んで\",\"ﾀﾋ\",\"殺せ\",\"ころせ\",\"ばばあ\",\"ばばぁ\",\"ババア\",\"BBA\",\"大麻\",\"麻薬\",\"レイプ\",\"ﾚｲﾌﾟ\",\"犯し\",\"090-\",\"080-\",\"070-\",\"060-\",\"050-\",\"040-\",\"030-\",\"020-\",\"010-\",\"整形\",\"創価\",\"ラブホ\",\"ﾗﾌﾞﾎ\",\"らぶほ\",\"おなに\",\"割り切り\",\"hotmail\",\"live.jp\",\"msn\",\"金玉\",\"肉便器\",\"SM\",\"ＳＭ\",\"援交\",\"援助交際\",\"拉致\",\"左翼\",\"右翼\",\"オウム真理教\",\"地下鉄サリン事件\"]}";

    public void UpdateText()
    {
        var text = uiInput.value;

        // 除去
        text = text.Replace("\n", string.Empty);
        text = text.Replace("　", string.Empty);
        text = text.Replace(" ", string.Empty);

        // 文字数制限
        if (text.Length > maxLength)
        {
            // For example, 15 characters with maxLength 11 keeps the first 11.
            text = text.Substring(0, maxLength);
        }

        // NGワード マスク
        var value = text;
        // Masking runs after truncation and keeps the length the same, because each masked word
        // becomes asterisks of equal length; for example, a 3-character word becomes "***".
        if (isNgWord)
        {
            foreach (var word in ng.GetListToString("word"))
            {
                // Contains and Replace compare ordinally and are case-sensitive, so each casing or
                // width variant needs its own list entry; words are checked in list order on the
                // text as already masked.
                if (value.Contains(word))
                {
                    // マスク
                    var rap = string.Empty;
                    for (int i = 0; i < word.Length; i++)
                    {
                        rap += "*";
                    }

                    value = value.Replace(word, rap);
                }
            }
        }

        // Both the shared temp string and the input field get the cleaned and masked value.
        GameValue.tempString = value;
        uiInput.value = value;
    }
}
