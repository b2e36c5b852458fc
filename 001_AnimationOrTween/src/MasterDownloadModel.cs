/*
 * Manages the list of downloadable master files. Set rebuilds a list and a key-indexed dictionary
 * from the parsed manifest, replacing earlier contents. Each entry builds its remote URL from the
 * manifest fields and its local path from an encrypted form of category plus key. Write saves
 * downloaded bytes and then records the manifest version under category plus key. CheckNewVersion
 * compares that saved number with the manifest's, so GetValidDownload returns entries whose file
 * is absent or older.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

public class MasterDownloadModel : CommonModel
{
    public MasterDownloadModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString as object);
    }

    static List<MasterDownloadModel> masterDownloads = new List<MasterDownloadModel>();
    static Dictionary<string, MasterDownloadModel> dicMasterDownload  = new Dictionary<string, MasterDownloadModel>();

    public static List<MasterDownloadModel> GetAll()
    {
        return masterDownloads;
    }

    public static List<MasterDownloadModel> GetValidDownload()
    {
        return masterDownloads.FindAll(x => x.CheckNewVersion());
    }
    
    /// <summary>
    /// True when at least one entry is missing locally or has a newer manifest version.
    /// </summary>
    public static bool CheckNewDownload()
    {

        return (GetValidDownload() != null) ? GetValidDownload().Count > 0 : false;
    }

    public static MasterDownloadModel FindByKey(string key)
    {
        MasterDownloadModel model = null;
        if(dicMasterDownload.TryGetValue(key, out model))
        {
            return model;
        }
        return null;
    }

    //解析
    public static void Set(object jsonString)
    {
        dicMasterDownload = new Dictionary<string, MasterDownloadModel>();
        masterDownloads = new List<MasterDownloadModel>();
        JsonObject jsonObject = new JsonObject(jsonString);
        if (jsonObject == null) { return; }

        List<object> objectList = jsonObject.GetList();
        for (int i = 0; i < objectList.Count; i++)
        {
            MasterDownloadModel model = new MasterDownloadModel(objectList[i]);
            // A repeated key makes Dictionary.Add throw, stopping the load with both collections
            // partly filled.
            dicMasterDownload.Add(model.key, model);
            masterDownloads.Add(model);
        }
    }

    /// <summary> URLを返します </summary>
    public string url
    {
        // Example: category "a", key "b", ext "png" and version 5 give DlUrl + "a/" + mode +
        // "/b.png?ver=5".
        get { return GameDefine.DlUrl + category + "/" + GameDefine.mode + "/" + key + "." + ext + "?ver=" + jsonObject.GetInt("version"); }
    }
    public string key
    {
        get { return jsonObject.GetString("key"); }
    }
    public string ext
    {
        get { return jsonObject.GetString("ext"); }
    }
    public string category
    {
        get { return jsonObject.GetString("category"); }
    }

    /// <summary> ファイル名を返します </summary>
    public string fileName
    {
        get
        {
            string str_key = category + key;
            // The file name is the escaped, encrypted category+key. The saved version uses the
            // same category+key, unencrypted, as its storage key.
            return WWW.EscapeURL(CustomString.EncryptString(str_key));
        }
    }
    /// <summary> 保存先のPathを返します </summary>
    public string filePath
    {
        get
        {
            string path = GameDefine.DataPath;
            return path + "/" + fileName;
        }
    }

    /// <summary> ファイルを保存します </summary>
    public bool Write(byte[] bytes)
    {
        string directoryName = GameDefine.DataPath;

        if (!Directory.Exists(directoryName))
        {
            // Created outside the try block, so a failure here throws instead of returning false.
            Directory.CreateDirectory(directoryName);
        }

        try
        {
            File.WriteAllBytes(filePath, bytes);
            // The version is recorded only after the bytes are written. A failed write leaves the
            // old version in place, and the entry still counts as new.
            SaveInt(category + key, GetNowVersion());
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary> ファイルを読み込みます </summary>
    public byte[] Read()
    {
        if (!existsFile)
        {
            // A missing file yields a one-element array, not null or empty; use existsFile to
            // detect absence.
            return new byte[1];
        }

        return File.ReadAllBytes(filePath);
    }

    /// <summary> ファイルをテキストで読み込みます </summary>
    public string ReadToText()
    {
        if (!existsFile)
        {
            return string.Empty;
        }

        return File.ReadAllText(filePath);
    }

    /// <summary> このデータが新規かどうかを判定します </summary>
    public bool CheckNewVersion()
    {
        if (!File.Exists(filePath))
        {
            // A missing file always counts as new, whatever version was saved.
            return true;
        }

        // Example: manifest 5 with saved 4 gives true, and 5 with 5 gives false.
        return (GetNowVersion() > GetSaveVersion());
    }

    /// <summary> 最新のバージョン番号を返します </summary>
    public int GetNowVersion()
    {
        return jsonObject.GetInt("version");
    }
    /// <summary> ストックしてあるバージョン番号を返します </summary>
    public int GetSaveVersion()
    {
        return LoadInt(category + key);
    }

    /// <summary> ファイルが存在するかどうか確認します </summary>
    public bool existsFile
    {
        get { return File.Exists(filePath); }
    }

    public AssetBundle LoadAssetBundle()
    {
        return AssetBundle.LoadFromFile(filePath);
    }
	
}
