/*
 * Holds a list of named table versions parsed from JSON. It compares each version with a number
 * kept on the device under "table_version_" plus the name. Set loads the list, CheckNewVersion
 * finds tables newer than the stored number, and SaveVersion stores the current number under that
 * same key.
 */
using System;
using System.Collections.Generic;

public class InfoTableVersionModel : CommonModel
{
	public InfoTableVersionModel( object jsonString )
	{
		this.jsonObject = new JsonObject( jsonString );
	}

	private static List<InfoTableVersionModel> list = new List<InfoTableVersionModel>();
	public static List<InfoTableVersionModel> List { get { return list; } }

	public static InfoTableVersionModel Find( Predicate<InfoTableVersionModel> match )
	{
		return list.Find( match );
	}

	public static List<InfoTableVersionModel> GetList()
	{
		return list;
	}

	public static List<InfoTableVersionModel> FindAll( Predicate<InfoTableVersionModel> match )
	{
		return list.FindAll( match );
	}

	public static void Set( object jsonString )
	{
		var json = new JsonObject( jsonString );
		InfoTableVersionModel.Set( json );
	}

	public static void Set( JsonObject json )
	{
		if( json == null )
			return;
		// Clears in place rather than making a new list, so a list already taken from List or
		// GetList shows the new rows. A null json leaves the old rows untouched.
		InfoTableVersionModel.list.Clear();
		var list_ = json.GetList();
		for( int i=0; i<list_.Count; i++ )
		{
			InfoTableVersionModel.list.Add( new InfoTableVersionModel( list_[i] ) );
		}
	}

	public static void AllClear()
	{
		InfoTableVersionModel.list.Clear();
	}

	public override string name
	{
		get
		{
			return this.jsonObject.GetString( "name" );
		}
	}

	public int version
	{
		get
		{
			return this.jsonObject.GetInt( "version" );
		}
	}

	public int type
	{
		get
		{
			return this.jsonObject.GetInt( "type" );
		}
	}

	/// <summary>
	/// 保存済みのテーブルより新しいか（保存したバージョンは端末に記録する）
	/// </summary>
	public bool CheckNewVersion()
	{
		// The fallback of -1 makes any version of 0 or more count as new when nothing has been
		// saved yet for this name.
		return version > LoadInt( "table_version_" + name, -1 );
	}

	public void SaveVersion()
	{
		SaveInt( "table_version_" + name, version );
	}
}
