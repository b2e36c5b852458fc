/*
 * Extends the shared sound manager with index-based playback that loads clips from downloaded
 * asset bundles on first use. At start it applies the user's BGM and SE on/off options as volumes.
 */
using UnityEngine;

public class SoundManager : CommonSoundManager
{
  /// <summary>
  /// Finds the scene instance on first access and keeps it; when none exists it logs an error and
  /// returns null.
  /// </summary>
  public static SoundManager Instance
  {
    get
    {
      if (instance == null)
      {
        instance = (SoundManager) FindObjectOfType(typeof (SoundManager));
        if (instance == null)
          Debug.LogError(typeof (SoundManager) + "is nothing");
      }
      return instance as SoundManager;
    }
  }

  protected override void Start()
  {
    base.Start();
    // An option above 0 means off and gives volume 0; voice volume is set to 0 here.
    float BGMVol = UserModel.myUser.optionBgmOff <= 0 ? 1f : 0.0f;
    float SEVol = UserModel.myUser.optionSeOff <= 0 ? 1f : 0.0f;
    this.ChangeVolume(BGMVol, SEVol, 0.0f);
  }

  public void PlayBGM(int index)
  {
    string str = "bgm_" + index;
    if (!this.BGM.ContainsKey(str))
    {
      MasterDownloadModel byKey = MasterDownloadModel.FindByKey(str);
      if (byKey == null)
        return;
      if (!byKey.existsFile)
        return;
      // Each BGM has its own bundle, keyed by the clip name, whose main asset is the clip.
      // Unload(false) frees the bundle but keeps the loaded clip.
      AssetBundle assetBundle = byKey.LoadAssetBundle();
      this.AddBgmClip(assetBundle.mainAsset as AudioClip);
      assetBundle.Unload(false);
    }
    this.PlayBGM(str, true);
  }

  public void PlaySE(int index)
  {
    string str = "se_" + index;
    if (!this.SE.ContainsKey(str))
    {
      // All sound effects share one bundle keyed "se", and each clip is loaded from it by name.
      MasterDownloadModel byKey = MasterDownloadModel.FindByKey("se");
      if (byKey == null)
        return;
      if (!byKey.existsFile)
        return;
      AssetBundle assetBundle = byKey.LoadAssetBundle();
      if ((Object) assetBundle != (Object) null)
      {
        this.AddSeClip(assetBundle.LoadAsset(str) as AudioClip);
        assetBundle.Unload(false);
      }
    }
    this.PlaySE(str, false);
  }

  public override void ChangeVolume(float BGMVol, float SEVol, float VoiceVol)
  {
    base.ChangeVolume(BGMVol, SEVol, VoiceVol);
  }
}
