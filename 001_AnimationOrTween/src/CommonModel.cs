/*
 * Wraps a JSON record and exposes its fields as typed properties: ids, base stats and bonus stats.
 * Each bonus stat adds a stored flat value to a per-mille boost computed from the capped "plus"
 * field. Related unit, job and master records are looked up by id on every access and are not
 * cached. Protected helpers save ints, floats and strings to PlayerPrefs under a shared key
 * prefix. Every property reads jsonObject directly, so a subclass must set it before any property
 * is read.
 */
using System;
using UnityEngine;

public class CommonModel
{
  protected JsonObject jsonObject;

  public virtual int id
  {
    get
    {
      return this.jsonObject.GetInt("id");
    }
  }

  public virtual string name
  {
    get
    {
      return this.jsonObject.GetString("name");
    }
    set
    {
      this.jsonObject.SetString("name", value);
    }
  }

  public virtual int userId
  {
    get
    {
      return this.jsonObject.GetInt("user_id");
    }
  }

  public virtual int userUnitId
  {
    get
    {
      return this.jsonObject.GetInt("user_unit_id");
    }
  }

  public virtual int userJobId
  {
    get
    {
      return this.jsonObject.GetInt("user_job_id");
    }
  }

  public virtual int masterJobId
  {
    get
    {
      return this.jsonObject.GetInt("master_job_id");
    }
  }

  public virtual int masterUnitId
  {
    get
    {
      return this.jsonObject.GetInt("master_unit_id");
    }
  }

  public virtual int hp
  {
    get
    {
      return this.jsonObject.GetInt("hp");
    }
  }

  public virtual int mp
  {
    get
    {
      return this.jsonObject.GetInt("mp");
    }
  }

  public virtual int atk
  {
    get
    {
      return this.jsonObject.GetInt("atk");
    }
  }

  public virtual int def
  {
    get
    {
      return this.jsonObject.GetInt("def");
    }
  }

  public virtual int spd
  {
    get
    {
      return this.jsonObject.GetInt("spd");
    }
  }

  public virtual int mat
  {
    get
    {
      return this.jsonObject.GetInt("mat");
    }
  }

  public virtual int mdf
  {
    get
    {
      return this.jsonObject.GetInt("mdf");
    }
  }

  public virtual int addHp
  {
    get
    {
      return this.jsonObject.GetInt("add_hp") + this.CalcAddUnitParam(this.hp, this.unitAdd);
    }
  }

  /// <summary>
  /// Unlike the other bonuses, MP gets neither a stored value nor a computed boost.
  /// </summary>
  public virtual int addMp
  {
    get
    {
      return 0;
    }
  }

  public virtual int addAtk
  {
    get
    {
      return this.jsonObject.GetInt("add_atk") + this.CalcAddUnitParam(this.atk, this.unitAdd);
    }
  }

  public virtual int addDef
  {
    get
    {
      return this.jsonObject.GetInt("add_def") + this.CalcAddUnitParam(this.def, this.unitAdd);
    }
  }

  public virtual int addSpd
  {
    get
    {
      return this.jsonObject.GetInt("add_spd") + this.CalcAddUnitParam(this.spd, this.unitAdd);
    }
  }

  public virtual int addMat
  {
    get
    {
      return this.jsonObject.GetInt("add_mat") + this.CalcAddUnitParam(this.mat, this.unitAdd);
    }
  }

  public virtual int addMdf
  {
    get
    {
      return this.jsonObject.GetInt("add_mdf") + this.CalcAddUnitParam(this.mdf, this.unitAdd);
    }
  }

  public virtual int totalAdd
  {
    get
    {
      return this.unitAdd;
    }
  }

  /// <summary>
  /// Reads "plus" and clamps it to the master maximum, so every bonus getter and totalAdd see the
  /// capped value; values below zero pass through unchanged.
  /// </summary>
  protected int unitAdd
  {
    get
    {
      int num = this.jsonObject.GetInt("plus");
      if (num > MasterDefineModel.GetMaxPlusValue())
        num = MasterDefineModel.GetMaxPlusValue();
      return num;
    }
  }

  /// <summary>
  /// Scales num by addNum tenths of a percent and truncates toward zero: num 1000 with addNum 50
  /// gives 0.05 * 1000 = 50, and num 123 with addNum 10 gives 1.23, returned as 1. addNum is capped
  /// again here, so direct callers get the same limit as unitAdd.
  /// </summary>
  public int CalcAddUnitParam(int num, int addNum)
  {
    if (addNum > MasterDefineModel.GetMaxPlusValue())
      addNum = MasterDefineModel.GetMaxPlusValue();
    float rate = 0.001f * (float) addNum;
    return (int) (rate * (float) num);
  }

  public virtual UserUnitModel userUnit
  {
    get
    {
      // Searches the model list on every access, so repeated reads repeat the search.
      return UserUnitModel.Find((Predicate<UserUnitModel>) (x => x.id == this.userUnitId));
    }
  }

  public virtual MasterJobModel masterJob
  {
    get
    {
      return MasterJobModel.Find((Predicate<MasterJobModel>) (x => x.id == this.masterJobId));
    }
  }

  public virtual MasterUnitModel masterUnit
  {
    get
    {
      return MasterUnitModel.Find((Predicate<MasterUnitModel>) (x => x.id == this.masterUnitId));
    }
  }

  public object castObject
  {
    get
    {
      return this.jsonObject.GetObject();
    }
  }

  /// <summary>
  /// Returns an empty string instead of dereferencing a missing JSON object.
  /// </summary>
  public string GetJsonString()
  {
    if (this.jsonObject == null)
      return string.Empty;
    return this.jsonObject.GetJsonString();
  }

  public bool IsSetJsonObject()
  {
    return this.jsonObject != null;
  }

  protected void SaveInt(string key, int value)
  {
    // Every save and load helper builds the key the same way, so a value written with SaveInt is
    // read back by LoadInt using the same short key.
    key = GameDefine.SaveKeyPrefix + "-" + key;
    PlayerPrefs.SetInt(key, value);
    // Flushes to storage right after each write, so every call costs a save.
    PlayerPrefs.Save();
  }

  protected void SaveFloat(string key, float value)
  {
    key = GameDefine.SaveKeyPrefix + "-" + key;
    PlayerPrefs.SetFloat(key, value);
    PlayerPrefs.Save();
  }

  protected void SaveString(string key, string value)
  {
    key = GameDefine.SaveKeyPrefix + "-" + key;
    // The value is URL-escaped before storing and LoadString unescapes it, so strings written to
    // PlayerPrefs under this key by other means would also be unescaped on read.
    PlayerPrefs.SetString(key, WWW.EscapeURL(value));
    PlayerPrefs.Save();
  }

  protected int LoadInt(string key, int defInt = 0)
  {
    key = GameDefine.SaveKeyPrefix + "-" + key;
    return PlayerPrefs.GetInt(key, defInt);
  }

  protected float LoadFloat(string key)
  {
    key = GameDefine.SaveKeyPrefix + "-" + key;
    // Returns 0 when the key has never been saved, since no default is passed.
    return PlayerPrefs.GetFloat(key);
  }

  protected string LoadString(string key)
  {
    key = GameDefine.SaveKeyPrefix + "-" + key;
    return WWW.UnEscapeURL(PlayerPrefs.GetString(key));
  }
}
