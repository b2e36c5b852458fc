/*
 * Static string extensions for an NGUI-based UI. They cover capitalizing, symmetric encryption and
 * decryption with a fixed key and IV, null and blank checks, and byte-width counting. Byte- and
 * length-limited truncation, Japanese line-break rules for UILabel wrapping, and adding and
 * removing NGUI BBCode tags are also here. EncryptString and DecryptString share one cipher setup
 * and key material, so text round-trips only while both keep the same settings. GetByteCount,
 * SubstringInByte and SafeSubstringInByte all use the width rule in IsChar2Byte.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// GDE関連拡張機能
/// </summary>
public static class CustomString
{
    /// <summary>
    /// Case-insensitive, so upper-case tags such as [B] and upper-case hex colors are removed too.
    /// </summary>
    private const RegexOptions OPTIONS = RegexOptions.IgnoreCase;

    /// <summary>
    /// Both strings are UTF-8 encoded; with KeySize and BlockSize at 256 bits, each must encode to
    /// exactly 32 bytes.
    /// </summary>
    private static string prm_key = "KEY_PLACEHOLDER_32_BYTES_0000000"; //32byte
    private static string prm_iv = "IV_PLACEHOLDER_32_BYTES_00000000";  //32byte

    //------------------------------------------------------------
    #region 文字列操作
    //------------------------------------------------------------
    /// <summary>
    /// 1文字目を大文字にして返す
    /// </summary>
    /// <param name="self"></param>
    /// <returns></returns>
    public static string GetFirstUpper(this string self)
    {
        // Upper-cases the first character and lower-cases the rest, e.g. "hELLO" becomes "Hello";
        // an empty string makes Substring(0, 1) throw ArgumentOutOfRangeException.
        return self.ToUpper().Substring(0, 1) + self.ToLower().Substring(1);
    }

    /// <summary>
    /// 文字列暗号化
    /// </summary>
    /// <param name="sourceString"></param>
    /// <returns></returns>
    public static string EncryptString(this string sourceString)
    {
        //String 型のデータを byte [ ] に変換
        string C = sourceString;
        // A 256-bit block size is Rijndael, not AES, whose block is fixed at 128 bits, so only a
        // decryptor with the same block size can read the output.
        RijndaelManaged RMCrypto = new RijndaelManaged();

        // These settings must stay identical to the ones in DecryptString, or decryption fails or
        // returns garbage.
        RMCrypto.Padding = PaddingMode.ANSIX923;
        RMCrypto.Mode = CipherMode.CBC;
        RMCrypto.KeySize = 256;
        RMCrypto.BlockSize = 256;

        byte[] encrypt;
        byte[] Key = new byte[0];
        byte[] IV = new byte[0];
        Key = System.Text.Encoding.UTF8.GetBytes(prm_key);
        IV = System.Text.Encoding.UTF8.GetBytes(prm_iv);

        ICryptoTransform encryptor = RMCrypto.CreateEncryptor(Key, IV);

        System.IO.MemoryStream msEncrypt = new System.IO.MemoryStream();
        CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);

        // UTF-8 encoding here matches the UTF-8 decoding in DecryptString, so non-ASCII text
        // round-trips.
        byte[] bufferC = System.Text.Encoding.UTF8.GetBytes(C);

        csEncrypt.Write(bufferC, 0, bufferC.Length);
        // FlushFinalBlock pads and writes the last block; without it the output would be missing
        // its final block.
        csEncrypt.FlushFinalBlock();

        encrypt = msEncrypt.ToArray();

        //byte型を文字列型にして返す
        return Convert.ToBase64String(encrypt);
    }

    /// <summary>
    /// 文字列 復号
    /// </summary>
    /// <param name="sourceString"></param>
    /// <returns></returns>
    public static string DecryptString(this string sourceString)
    {
        string C = sourceString;
        RijndaelManaged RMCrypto = new RijndaelManaged();

        RMCrypto.Padding = PaddingMode.ANSIX923;
        RMCrypto.Mode = CipherMode.CBC;
        RMCrypto.KeySize = 256;
        RMCrypto.BlockSize = 256;

        byte[] Key = new byte[0];
        byte[] IV = new byte[0];
        Key = System.Text.Encoding.UTF8.GetBytes(prm_key);
        IV = System.Text.Encoding.UTF8.GetBytes(prm_iv);

        ICryptoTransform decryptor = RMCrypto.CreateDecryptor(Key, IV);

        // Input must be the Base64 text from EncryptString; text that is not valid Base64 throws
        // FormatException.
        byte[] bufferC = Convert.FromBase64String(C);

        // The plaintext is never longer than the ciphertext, so a buffer of the ciphertext's
        // length is large enough; readLength limits decoding to the bytes actually read.
        byte[] decrypt = new byte[bufferC.Length];
        System.IO.MemoryStream msDecrypt = new System.IO.MemoryStream(bufferC);
        CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);
        int readLength = csDecrypt.Read(decrypt, 0, decrypt.Length);

        return System.Text.Encoding.UTF8.GetString(decrypt, 0, readLength);
    }

    /// <summary>
    /// 空文字判定
    /// </summary>
    /// <param name="self"></param>
    /// <returns></returns>
    public static bool IsNullOrEmpty(this string self)
    {
        return string.IsNullOrEmpty(self);
    }

    /// <summary>
    /// 空白や改行も判定
    /// </summary>
    /// <param name="self"></param>
    /// <returns></returns>
    public static bool IsNullOrWhiteSpece(this string self)
    {
        // Trim also removes newlines and tabs, so "  \n" counts as blank, while null returns true
        // without calling Trim.
        return self == null || self.Trim() == string.Empty;
    }

    /// <summary>
    /// 1文字分が2Byteか
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public static bool IsChar2Byte(char c)
    {
        // Characters 0x00–0x80, 0xF8F0–0xF8F3 and the half-width katakana block 0xFF61–0xFF9F
        // count as one byte; every other character counts as two, e.g. 'A' is 1 and 'あ' is 2.
        var ir0 = c >= 0x00 && c < 0x81;
        var ir1 = c == 0xf8f0;
        var ir2 = c >= 0xff61 && c < 0xffa0;
        var ir3 = c >= 0xf8f1 && c < 0xf8f4;
        return !(ir0 || ir1 || ir2 || ir3);
    }

    /// <summary>
    /// 実質の文字Byte計算
    /// </summary>
    /// <param name="self"></param>
    /// <returns></returns>
    public static int GetByteCount(this string self)
    {
        var count = 0;
        // Adds 1 for every character and 1 more for each two-byte one, e.g. "aあ" gives 1 + 2 = 3.
        for (var i = 0; i < self.Length; i++)
        {
            if (IsChar2Byte(self[i]))
            {
                count++;
            }
            count++;
        }
        return count;
    }

    /// <summary>
    /// 指定Byte数で文字列を切り取る
    /// </summary>
    /// <param name="self"></param>
    /// <param name="byteCount"></param>
    /// <returns></returns>
    public static string SubstringInByte(this string self, int byteCount)
    {
        var ret = string.Empty;
        var count = 0;
        for (var i = 0; i < self.Length; i++)
        {
            var c = self[i];
            if (IsChar2Byte(c))
            {
                count++;
            }
            count++;

            // Stops before the first character that would go over the limit, so a two-byte
            // character is never split: "aあb" with byteCount 2 gives "a".
            if (count > byteCount)
            {
                break;
            }

            ret += c;
        }
        return ret;
    }

    /// <summary>
    /// 切り取り前に文字列Byte数をチェックし、変数の値より小さい時は変数の値以下で返す
    /// </summary>
    /// <param name="self"></param>
    /// <param name="byteCount"></param>
    /// <returns></returns>
    public static string SafeSubstringInByte(this string self, int byteCount)
    {
        // When the limit covers the whole string, the string itself is returned and no truncation
        // loop runs.
        return byteCount >= self.GetByteCount() ? self : self.SubstringInByte(byteCount);
    }

    /// <summary>
    /// 切り取り前に文字列の長さをチェックし、変数の文字数より短い時はその文字数以下のまま返す
    /// </summary>
    /// <param name="self"></param>
    /// <param name="textCount"></param>
    /// <returns></returns>
    public static string SafeSubstringInLength(this string self, int textCount)
    {
        // A negative textCount reaches Substring and throws ArgumentOutOfRangeException.
        return textCount >= self.Length ? self : self.Substring(0, textCount);
    }

    /// <summary>
    /// UILabelのText自動改行して返す
    /// </summary>
    /// <param name="orgText"></param>
    /// <param name="label"></param>
    /// <returns></returns>
    public static string ConvWrapText(this string orgText, UILabel label)
    {
        // NGUIの作りや、確認上でたまにうまく動作しない事があるため
        // ToWrapText を行った後にWrapを行い、改行入れ直しを２回行う
        var workOrgText = orgText;

        var warpText =  string.Empty;
        // When Wrap reports failure, the label's current text is used as the comparison value
        // instead.
        if (!label.Wrap(workOrgText, out warpText))
        {
            warpText = label.text;
        }

        // 文章が変わっていなければ引数テキストを返却
        if(warpText.Equals(workOrgText))
        {
            // Wrapping added no line breaks, so the text is returned unchanged.
            return workOrgText;
        }

        // 改行を\nに統一
        var wrapText = workOrgText.Replace("\r\n" ,"\n");
        // Characters that must not begin a line: Japanese comma and period, closing brackets, and
        // small kana.
        var cannotWrapWord = "、。）」』ぁぃぅぇぉっゃゅょゎァィゥェォッャュョヮヵヶ";

        // 禁則文字対応
        while (true)
        {
            // 改行区間で禁則文字の先頭にあり、前に1文字もしくは母音が入るよう
            // 改行を戻して文字列を修正（１回目の禁則文字対応）
            var list1  = wrapText.Split('\n');
            var warpStrList1 =  string.Empty;
            var wrapLebel1_stringBuilder = string.Empty;
            // Each existing line is wrapped on its own; a line that Wrap leaves unchanged is
            // copied as it is.
            for (var i = 0; i < list1.Length; i++)
            {
                if (i > 0)
                {
                    wrapLebel1_stringBuilder += "\n";
                }

                var innerText1 =  list1[i];
                if (!label.Wrap(innerText1, out warpStrList1))
                {
                    warpStrList1 =  innerText1;
                }

                if(warpStrList1.Equals(innerText1))
                {
                    wrapLebel1_stringBuilder += innerText1;
                }
                else
                {
                    var list2 = warpStrList1.Split('\n');
                    var wrapLebel2_stringBuilder =  string.Empty;
                    for (var j = 0; j < list2.Length; j++)
                    {
                        var innerText2 = list2[j];
                        // The first character of each wrapped segment decides whether it may start
                        // a line; an empty segment would make this index throw.
                        var word = innerText2[0].ToString();
                        if (wrapLebel2_stringBuilder.Length > 0)
                        {
                            if (cannotWrapWord.IndexOf(word) >= 0)
                            {
                                // Pulls the last character of the previous line down onto this
                                // one, e.g. a built "…です" followed by the segment "。次" becomes
                                // "…で" and "す。次".
                                var beforeCannotWrapWord = wrapLebel2_stringBuilder.Substring(wrapLebel2_stringBuilder.Length - 1, 1);
                                wrapLebel2_stringBuilder = wrapLebel2_stringBuilder.Substring(0, wrapLebel2_stringBuilder.Length - 1);
                                innerText2 = beforeCannotWrapWord + innerText2;
                            }
                        }

                        // A newline is added only between segments, never before the first one.
                        if (wrapLebel2_stringBuilder.Length > 0)
                        {
                            wrapLebel2_stringBuilder += "\n";
                        }
                        wrapLebel2_stringBuilder += innerText2;
                    }
                    wrapLebel1_stringBuilder +=  wrapLebel2_stringBuilder;
                }
            }
            // The repaired text becomes the input both for the check below and for any further
            // pass.
            wrapText = wrapLebel1_stringBuilder;

            // 禁則文字対応（2回目の禁則文字対応）
            if (!label.Wrap(wrapText, out warpStrList1))
            {
                warpStrList1 =  wrapText;
            }

            // 同一文章になっている場合、文章を返却して終了
            if (wrapText.Equals(warpStrList1))
            {
                return wrapText;
            }
        }
    }
    #endregion //------------------------------------------------------------
    /// <summary>
    /// 色付けテキストにする
    /// </summary>
    /// <param name="str"></param>
    /// <param name="color"></param>
    /// <returns></returns>
    public static string Coloring(this string str, string color)
    {
        // Produces NGUI color markup, e.g. "abc".Coloring("FF0000") gives "[FF0000]abc[-]".
        return string.Format("[{0}]{1}[-]", color, str);
    }

    /// <summary>
    /// 赤色テキストにする
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ToRed(this string str)
    {
        // ToHtmlStringRGB returns six hex digits without '#', which is the form that
        // RemoveBBCode's color pattern matches.
        return str.Coloring(ColorUtility.ToHtmlStringRGB(Color.red));
    }

    /// <summary>
    /// 緑色テキストにする
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ToGreen(this string str)
    {
        return str.Coloring(ColorUtility.ToHtmlStringRGB(Color.green));
    }

    /// <summary>
    /// 青色テキストにする
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ToBlue(this string str)
    {
        return str.Coloring(ColorUtility.ToHtmlStringRGB(Color.blue));
    }

    /// <summary>
    /// 白色テキストにする
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ToWhite(this string str)
    {
        return str.Coloring(ColorUtility.ToHtmlStringRGB(Color.white));
    }

    /// <summary>
    /// 黄色テキストにする
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ToYellow(this string str)
    {
        return str.Coloring(ColorUtility.ToHtmlStringRGB(Color.yellow));
    }

    /// <summary>
    /// 黒色テキストにする
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ToBlack(this string str)
    {
        return str.Coloring(ColorUtility.ToHtmlStringRGB(Color.black));
    }

    /// <summary>
    /// 灰色テキストにする
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ToGray(this string str)
    {
        return str.Coloring(ColorUtility.ToHtmlStringRGB(Color.gray));
    }

    /// <summary>
    /// 太字にする
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ToBold(this string str)
    {
        // NGUI bold tags, which RemoveBBCode strips again.
        return string.Format("[b]{0}[/b]", str);
    }

    /// <summary>
    /// 斜体にする
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ToItalic(this string str)
    {
        return string.Format("[i]{0}[/i]", str);
    }

    /// <summary>
    /// 下線付きテキストにする
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ToUnderLine(this string str)
    {
        return string.Format("[u]{0}[/u]", str);
    }

    /// <summary>
    /// BBコードを消す
    /// </summary>
    /// <param name="self"></param>
    /// <returns></returns>
    public static string RemoveBBCode(this string self)
    {
        // Each pattern keeps only the enclosed text, e.g. "[b]x[/b]" becomes "x"; '.' does not
        // match a newline, so tags whose content spans lines are left in place.
        self = Regex.Replace(self, @"\[b\](.*?)\[\/b\]", @"$1", OPTIONS);
        self = Regex.Replace(self, @"\[i\](.*?)\[\/i\]", @"$1", OPTIONS);
        self = Regex.Replace(self, @"\[u\](.*?)\[\/u\]", @"$1", OPTIONS);
        self = Regex.Replace(self, @"\[s\](.*?)\[\/s\]", @"$1", OPTIONS);
        self = Regex.Replace(self, @"\[sub\](.*?)\[\/sub\]", @"$1", OPTIONS);
        self = Regex.Replace(self, @"\[sup\](.*?)\[\/sup\]", @"$1", OPTIONS);
        self = Regex.Replace(self, @"\[url=.*?\](.*?)\[\/url\]", @"$1", OPTIONS);
        // Only six-digit color tags closed by [-] are removed, e.g. "[FF0000]abc[-]" becomes
        // "abc".
        self = Regex.Replace(self, @"\[[0-9a-f]{6}\](.*?)\[\-\]", @"$1", OPTIONS);
        return self;
    }

    /// <summary>
    /// 一番後ろの文字列を削除
    /// </summary>
    /// <param name="self"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string RemoveAtLast(this string self, string value)
    {
        // Removes the last occurrence, e.g. "a,b," with "," gives "a,b"; when value is absent,
        // LastIndexOf returns -1 and Remove throws ArgumentOutOfRangeException.
        return self.Remove(self.LastIndexOf(value), value.Length);
    }

    /// <summary>
    /// 文字列に含まれている改行を消す
    /// </summary>
    /// <param name="self"></param>
    /// <returns></returns>
    public static string RemoveNewLine(this string self)
    {
        // Removing "\n" and "\r" separately also removes "\r\n" pairs completely.
        self = self.Replace("\n", string.Empty);
        self = self.Replace("\r", string.Empty);
        return self;
    }


} //CustomString
