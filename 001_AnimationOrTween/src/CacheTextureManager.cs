/*
 * Keeps a Unity object alive across scenes that builds sprite atlases from asset bundles and
 * stores them as inactive children, so they can be looked up by name later. CreateCacheAtlas takes
 * the first texture and the first text asset in the bundle. It puts the texture on a copy of a
 * base material, reads the text as a JSON list of sprite rectangles, and then unloads the bundle.
 * Children can be flagged to survive AllClearChild, while ForceAllClearChild hands the whole clear
 * to CustomGameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CacheTextureManager : SingletonMonoBehaviour<CacheTextureManager> {
	public	GameObject[]	asyncLoadOject;
	public	Material[]		asyncLoadMaterial;
	
	public CacheTextureManager() {
		
	}

    protected void Start() {
        // Cached atlases are children of this object, so keeping it across scene loads keeps them
        // alive after the scene that created them is gone.
        DontDestroyOnLoad( gameObject );
    }
	
	public GameObject	CreateCacheAtlasObject( string name, bool isNonDelete, ref AssetBundle assetBundle ) {
		UIAtlas	tmpAtlas = CreateCacheAtlas( name, isNonDelete, ref assetBundle );
		if ( tmpAtlas != null ) {
			return	tmpAtlas.gameObject;
		}
		return	null;
	}
	
	public UIAtlas	CreateCacheAtlas( string name, bool isNonDelete, ref AssetBundle assetBundle ) {
		// 非キャッシュしているのでなにも行かない
		if ( assetBundle == null ) {
			return	null;
		}
		
		// The atlas object is parented under this manager, which is what lets GetCacheObject and
		// GetCacheAtlas find it later by this name.
		GameObject	tmpAtalsObject = new GameObject( name );
		CustomGameObject.SetParent( tmpAtalsObject, gameObject );
		UIAtlas	uiAtlas	= tmpAtalsObject.AddComponent<UIAtlas>();
		
		// Instantiating the loaded base material gives each atlas its own copy, so setting
		// mainTexture below does not touch the loaded asset.
		Material	tmpMat	= UnityEngine.Object.Instantiate( Resources.Load( "Other/AtlasBase/Mat" ) ) as Material;
		
		Texture		tmpTexture			= null;
		TextAsset	tmpJsonAsset		= null;
		
		// Only the first texture and the first text asset are kept, and later ones are ignored.
		// The exact type comparison matches only Texture and Texture2D, not other Texture
		// subclasses.
		foreach ( UnityEngine.Object obj in assetBundle.LoadAllAssets() ) {
			if ( obj.GetType() == typeof( UnityEngine.Texture ) || obj.GetType() == typeof( UnityEngine.Texture2D ) ) {
				if ( tmpTexture == null ) {
					tmpTexture	= obj as UnityEngine.Texture;
				}
			}else if ( obj.GetType() == typeof( UnityEngine.TextAsset ) ) {
				if ( tmpJsonAsset == null ) {
					tmpJsonAsset	= obj as UnityEngine.TextAsset;
				}
			}
		}

		tmpMat.mainTexture						= tmpTexture;
		tmpMat.mainTexture.filterMode			= FilterMode.Bilinear;	// 12px -> 16px
		tmpMat.mainTexture.anisoLevel			= 0;					// 12px -> 16px
		uiAtlas.spriteMaterial					= ( Material )tmpMat;

		// parse json
		JsonObject	tmpJsonObject		= new JsonObject( tmpJsonAsset.text );
		// The JSON root is read as a list, and each element becomes one UISpriteData with its
		// rectangle, border and padding values.
		List<object> tmpJsonObjects	= tmpJsonObject.GetList();
		for ( int i = 0; i < tmpJsonObjects.Count; i++ ) {
			JsonObject sObj	= new JsonObject( tmpJsonObjects[i] );
			UISpriteData	uiSpriteItem	= new UISpriteData();
			
			uiSpriteItem.name				= sObj.GetString( "name" );
			uiSpriteItem.borderBottom		= sObj.GetInt( "borderBottom" );
			uiSpriteItem.borderLeft			= sObj.GetInt( "borderLeft" );
			uiSpriteItem.borderRight		= sObj.GetInt( "borderRight" );
			uiSpriteItem.borderTop			= sObj.GetInt( "borderTop" );
			uiSpriteItem.height				= sObj.GetInt( "height" );
			uiSpriteItem.paddingBottom		= sObj.GetInt( "paddingBottom" );
			uiSpriteItem.paddingLeft		= sObj.GetInt( "paddingLeft" );
			uiSpriteItem.paddingRight		= sObj.GetInt( "paddingRight" );
			uiSpriteItem.paddingTop			= sObj.GetInt( "paddingTop" );
			uiSpriteItem.width				= sObj.GetInt( "width" );
			uiSpriteItem.x					= sObj.GetInt( "x" );
			uiSpriteItem.y					= sObj.GetInt( "y" );
			
			uiAtlas.spriteList.Add( uiSpriteItem );
		}
		
		// The InfoGameObject with possibleDelete set to false is what makes AllClearChild skip
		// this atlas.
		if ( isNonDelete ) {
			InfoGameObject	info = tmpAtalsObject.AddComponent<InfoGameObject>();
			info.possibleDelete	= false;			
		}
		
		// Atlases are stored inactive, and callers fetch them through the lookup methods below.
		tmpAtalsObject.SetActive( false );
		
		tmpJsonObjects	= null;
		tmpTexture		= null;
		tmpJsonAsset	= null;
		
		// Unload(false) frees the bundle but keeps the assets already loaded from it, including
		// the texture the material now uses.
		assetBundle.Unload( false );
		
		return	uiAtlas;
	}
	
	public GameObject	GetCacheObject( string name ) {
		return	CustomGameObject.FindChild( gameObject, name );
	}
	
	public UIAtlas GetCacheAtlas( string name ) {
		return	CustomGameObject.FindComponent<UIAtlas>( gameObject, name );
	}
	
	public void	AllClearChild() {
		// Children are collected first and destroyed in a second pass, so the index loop reads a
		// fixed list instead of the live transform.
		List<GameObject>	allObjs	= new List<GameObject>();
		for( int i = 0; i < gameObject.transform.childCount; i++ ) {
			allObjs.Add( gameObject.transform.GetChild( i ).gameObject ); 
		}
		
		if ( allObjs.Count < 1 ) {
			return;
		}
		
		// A child is destroyed when it has no InfoGameObject, or when its InfoGameObject allows
		// deletion. Atlases created with isNonDelete remain.
		for ( int i = 0; i < allObjs.Count; i++ ) {
			if ( allObjs[i].GetComponent<InfoGameObject>() == null ) {
				UnityEngine.GameObject.Destroy( allObjs[i] );
			}else{
				if ( allObjs[i].GetComponent<InfoGameObject>().possibleDelete == true ) {
					UnityEngine.GameObject.Destroy( allObjs[i] );
				}
			}
		}
	}

	public void	ForceAllClearChild() {
		CustomGameObject.AllClearChild( gameObject );
	}
}
