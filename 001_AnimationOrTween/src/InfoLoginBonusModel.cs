using System;
using System.Collections.Generic;

/// <summary>
/// インフォログインボーナスモデル.
/// </summary>
public class InfoLoginBonusModel : CommonModel
{
  /// <summary>
  /// constructor.
  /// </summary>
  /// <param name="jsonString">JSONObject</param>
	public InfoLoginBonusModel( object jsonString )
	{
		this.jsonObject = new JsonObject( jsonString );
	}

	static List<InfoLoginBonusModel> list = new List<InfoLoginBonusModel>();
	public static InfoLoginBonusModel Find( Predicate<InfoLoginBonusModel> match )
	{
		return list.Find( match );
	}

	public static List<InfoLoginBonusModel> FindAll( Predicate<InfoLoginBonusModel> match )
	{
		return list.FindAll( match );
	}

	public static void Set( object jsonString )
	{
    	// Every reload replaces the whole bonus table.
    	list = new List<InfoLoginBonusModel>();
		var json = new JsonObject( jsonString );
		if( json == null )
			return;
		var list_ = json.GetList();
		for( int i=0; i<list_.Count; i++ )
		{
			list.Add( new InfoLoginBonusModel( list_[i] ) );
		}
	}

	/// <summary>
	/// ログイン日数.
	/// </summary>
	/// <value>The number.</value>
	public int number
	{
		get
		{
			// The login day this reward belongs to.
			return this.jsonObject.GetInt( "number" );
		}
	}

	/// <summary>
	/// 報酬タイプ.
	/// </summary>
	/// <value>The type of the present.</value>
	/// 0:任意
	/// 1:ゲーム通貨
	/// 2:魔王石
	/// 3:有償魔王石
	/// 4:玉体力
	/// 5:ENERGY
	/// 6:アイテム
	/// 7:贈物
	/// 8:剣魄G4
	/// 9:剣魄G5
	public int presentType
	{
		get
		{
			return this.jsonObject.GetInt( "present_type" );
		}
	}

	/// <summary>
	/// 報酬ID.
	/// </summary>
	/// <value>The present identifier.</value>
	/// present_type = 0:任意 の場合 0
	/// present_type = 1:ゲーム通貨 の場合 0
	/// present_type = 2:魔王石 の場合 0
	/// present_type = 3:有償魔王石 の場合 0
	/// present_type = 4:玉体力 の場合 0
	/// present_type = 5:ENERGY の場合 0
	/// present_type = 6:アイテム の場合 itemのID
	/// present_type = 7:贈物 の場合 贈物のID
	/// present_type = 8:剣魄G4 の場合 0
	/// present_type = 9:剣魄G5 の場合 0
	public int presentId
	{
		get
		{
			// An id is meaningful only for present types 6 and 7; other types carry 0.
			return this.jsonObject.GetInt( "present_id" );
		}
	}

	/// <summary>
	/// 報酬数.
	/// </summary>
	/// <value>The present value.</value>
	public int presentValue
	{
		get
		{
			// The amount granted, read as an integer.
			return this.jsonObject.GetInt( "present_value" );
		}
	}
}
