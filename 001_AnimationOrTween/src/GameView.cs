/*
 * Static helpers that build scene and NGUI objects from Resources prefabs and then adjust them.
 * Most creators load a prefab under a folder prefix ("Eff/", "UI/" or "Parts/"), instantiate it
 * under an optional parent, write the prefab's local position and scale back onto the copy, and
 * name it after the path with its slashes removed. The depth helpers shift UIPanel depths in a
 * subtree, either by a fixed amount or by the depth of an ancestor panel. Other helpers wire
 * callbacks into ButtonAction, map now/max values onto a UISlider or a filled UISprite, and
 * recolor or re-sprite widgets. CreatePanelSync is an iterator, so it does nothing until it is
 * iterated, for example with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ビュー描画用ClassHelper
/// </summary>
public class GameView
{
	/// <summary>
	/// オブジェクトを新規生成する
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="path">Path.</param>
	public static GameObject CreateObject(string path, GameObject parent)
	{
		// A null parent leaves obj null, so Instantiate places the copy at the scene root.
		Transform obj = null;
		if (parent != null)
			obj = parent.transform;

		// The path is relative to a Resources folder with no prefix added; if nothing loads,
		// original is null and the next line throws.
		var original = Resources.Load<GameObject>(path);
		
		// The prefab's local position and scale are read before instantiating and written back
		// afterwards, so the copy keeps the prefab's local values under its new parent.
		var original_pos = original.transform.localPosition;
		var original_scale = original.transform.localScale;
		
		var newObj = Object.Instantiate(original, obj) as GameObject;
		// Unity appends "(Clone)" to instantiated names; this restores the prefab's own name.
		newObj.name = original.name;
		newObj.transform.localPosition = original_pos;
		newObj.transform.localScale = original_scale;
		
		return newObj;
	}
	
	
	/// <summary>
	/// パーティクルを生成する
	/// </summary>
	/// <returns>The particle.</returns>
	/// <param name="path">Path.</param>
	/// <param name="parent">Parent.</param>
	public static GameObject CreateParticle(string path, GameObject parent, int queue = -1)
	{
		Transform obj = null;
		if (parent != null)
			obj = parent.transform;

		var original = Resources.Load<GameObject>("Eff/" + path);
		
		var original_pos = original.transform.localPosition;
		var original_scale = original.transform.localScale;
		
		var newObj = Object.Instantiate(original, obj) as GameObject;
		// The name is the flattened path, not the prefab name. For example, path "fx/hit" gives
		// "fxhit", and backslashes are removed the same way.
		newObj.name = path.Replace("/",string.Empty).Replace("\\",string.Empty);
		newObj.transform.localPosition = original_pos;
		newObj.transform.localScale = original_scale;
		// A queue of -1 keeps the prefab's render queues. Any other value is written to the root
		// renderer and to each direct child's renderer, so each of them needs a Renderer
		// component. Reading .material gives each renderer its own material instance.
		if(queue != -1){
			newObj.GetComponent<Renderer>().material.renderQueue = queue;
			var trans = newObj.transform;
			// Only direct children are visited; deeper descendants keep their render queue.
			for( int i = 0; i < trans.childCount; ++i )
			{
				trans.GetChild( i ).gameObject.GetComponent<Renderer>().material.renderQueue = queue;
			}
		}
		
		return newObj;
	}
	
	/// <summary>
	/// パーツを新規生成する
	/// </summary>
	/// <returns>The parts.</returns>
	/// <param name="path">Path.</param>
	public static GameObject CreateUI(string path, GameObject parent)
	{
		Transform obj = null;
		if (parent != null)
			obj = parent.transform;
		
		// Same steps as CreateObject, but the prefab loads from "UI/" and the copy is named after
		// the flattened path rather than the prefab.
		var original = Resources.Load<GameObject>("UI/" + path);
		
		var original_pos = original.transform.localPosition;
		var original_scale = original.transform.localScale;
		
		var newObj = Object.Instantiate(original, obj) as GameObject;
		newObj.transform.localPosition = original_pos;
		newObj.transform.localScale = original_scale;
		newObj.name = path.Replace("/",string.Empty).Replace("\\",string.Empty);
		
		return newObj;
	}
	
	/// <summary>
	/// 親を指定してコピーする
	/// </summary>
	/// <returns>The parts.</returns>
	/// <param name="original">Original.</param>
	/// <param name="parent">Parent.</param>
	public static GameObject Copy(GameObject original, GameObject parent)
	{
		// The copy is made without a parent and then attached by CustomGameObject.SetParent, so
		// how its local transform ends up depends on that helper.
		var newObj = Object.Instantiate(original) as GameObject;
		CustomGameObject.SetParent(newObj, parent);
		newObj.name = original.name;
		return newObj;
	}


	/// <summary>
	/// 親を指定してキャッシュを作成する
	/// </summary>
	/// <returns>The parts.</returns>
	/// <param name="path">Path.</param>
	private static GameObject CreatePartsCache(string path, bool isCache = true, Transform parent = null)
	{
		// GameCore.instance.PanelObjects holds inactive templates. When isCache is true and this
		// holder exists, one template is kept per flattened path, and each call returns a new
		// active clone of it.
		var objParent = GameCore.instance.PanelObjects;
		GameObject newObj = null;

		if(isCache && objParent != null)
		{
			var name = path.Replace("/",string.Empty).Replace("\\",string.Empty);
			// The template is looked up by flattened name under the holder. On first use it is
			// loaded from "Parts/", named, parented to the holder and deactivated so it stays
			// hidden.
			newObj = CustomGameObject.FindChild(objParent, name);
			if(newObj == null)
			{
				newObj = Object.Instantiate(Resources.Load<GameObject>("Parts/" + path)) as GameObject;
				newObj.name = name;
				CustomGameObject.SetParent(newObj, objParent);
				newObj.SetActive(false);
			}
			// The clone is created without a parent argument, so it does not go under the parent
			// parameter; the caller has to attach it.
			var newObjClone = Object.Instantiate(newObj) as GameObject;
			newObjClone.SetActive(true);
			return newObjClone;
		}
		else
		{
			// This branch runs when isCache is false or the holder is null. It loads a fresh copy
			// from "Parts/" under the given parent.
			var original = Resources.Load<GameObject>("Parts/" + path);
			
			var original_pos = original.transform.localPosition;
			var original_scale = original.transform.localScale;

			newObj = Object.Instantiate(original, parent) as GameObject;
			newObj.transform.localPosition = original_pos;
			newObj.transform.localScale = original_scale;
		}
		
		return newObj;
	}

	/// <summary>
	/// パーツを新規生成する
	/// </summary>
	/// <returns>The parts.</returns>
	/// <param name="path">Path.</param>
	public static GameObject CreateParts(string path, GameObject parent)
	{
		Transform obj = null;
		if (parent != null)
			obj = parent.transform;

		// Passing false always takes the uncached branch, so no template is stored under
		// PanelObjects.
		var newObj = CreatePartsCache(path, false, obj);
		newObj.name = path.Replace("/",string.Empty).Replace("\\",string.Empty);
		return newObj;
	}


	/// <summary>
	/// ゲーム用Panelを生成する
	/// </summary>
	/// <returns>The panel.</returns>
	/// <param name="path">Path.</param>
	/// <param name="parent">Parent.</param>
	/// <param name="depth">Depth.</param>
	public static GameObject CreatePanel(string path, GameObject parent, int depth)
	{
		Transform obj = null;
		if (parent != null)
			obj = parent.transform;
		
		var original = Resources.Load<GameObject>("UI/" + path);
		var original_pos = original.transform.localPosition;
		var original_scale = original.transform.localScale;
		
		var newObj = Object.Instantiate(original, obj) as GameObject;
		newObj.transform.localPosition = original_pos;
		newObj.transform.localScale = original_scale;
		newObj.name = path.Replace("/",string.Empty).Replace("\\",string.Empty);
		// The depth is set only when the root object has a UIPanel; nested panels keep their own
		// depths.
		if(newObj.GetComponent<UIPanel>()){
			newObj.GetComponent<UIPanel>().depth = depth;
		}
		
		return newObj;
	}

	/// <summary>
	/// UIPanelを新規生成する(Componentを追加)
	/// </summary>
	/// <returns>The parts.</returns>
	/// <param name="path">Path.</param>
	public static GameObject CreateUIPanel<T>(string path, GameObject parent, int depth = -1) where T : Behaviour
	{
		
		Transform obj = null;
		
		if (parent != null)
			obj = parent.transform;
		
		var original = Resources.Load<GameObject>("UI/" + path);
		
		var original_pos = original.transform.localPosition;
		var original_scale = original.transform.localScale;
		
		var newObj = Object.Instantiate(original, obj) as GameObject;
		newObj.name = original.name;
		newObj.transform.localPosition = original_pos;
		newObj.transform.localScale = original_scale;
		
		// A depth of -1 leaves the prefab's panel depth unchanged.
		if (depth != -1)
		{
			var panel = newObj.GetComponent<UIPanel>();
			if (panel != null)
			{
				panel.depth = depth;
			}
		}
		
		// The component returned by CustomGameObject.AddComponentSafe is enabled explicitly before
		// the object is returned.
		var comp = CustomGameObject.AddComponentSafe<T>(newObj);
		comp.enabled = true;
		
		return newObj;
	}
	
	/// <summary>
	/// UIPanelのdepthを変更する
	/// </summary>
	/// <param name="panel"></param>
	/// <param name="addDepth"></param>
	public static void SetUIPanelDepthAll(GameObject panel, int addDepth)
	{
		if (panel == null)
		{
			return;
		}
		
		// Passing true includes inactive descendants, and the root's own UIPanel is shifted too.
		// Example: depths 2 and 5 with addDepth 10 become 12 and 15.
		var panelList = panel.GetComponentsInChildren<UIPanel>(true);
		
		foreach(var p in panelList)
		{
			p.depth += addDepth;
		}		
	}

	/// <summary>
	/// 親のカーソル以下のすべてのUIPanelのDepthを当てはめる
	/// </summary>
	public static void SetUIPanelDepthToParentAll(GameObject panel, int addDepth = 0)
	{
		if (panel == null)
		{
			return;
		}
		
		var lockscreen = panel;
		
		// Walks up the ancestors to the nearest one with a UIPanel, then adds its depth plus
		// addDepth to every panel in the subtree. Example: ancestor depth 20, addDepth 1 and child
		// depth 3 give 24. If no ancestor has a UIPanel, nothing changes.
		var parent = CustomGameObject.Parent(lockscreen);
		while(parent != null)
		{
			var p = parent.GetComponent<UIPanel>();
			if (p == null)
			{
				parent = CustomGameObject.Parent(parent);
			}
			else
			{
				if (p != null)
				{
					SetUIPanelDepthAll(panel, p.depth + addDepth);
				}
				// Stops at the first ancestor that has a panel, so farther ancestors are never
				// consulted.
				break;
			}
		}
	}

	/// <summary>
	/// 親のカーソル以下のすべてのUIPanelのDepthを当てはめる
	/// </summary>
	public static void SetUIPanelDepthToParentAll(UIPanel panel, int addDepth)
	{
		if (panel == null)
		{
			return;
		}
		
		SetUIPanelDepthToParentAll(panel.gameObject, addDepth);
	}


	/// <summary>
	/// 親のカーソルを参照する
	/// </summary>
	public static void SetUIPanelDepthToParent(GameObject panel)
	{
		if (panel == null)
		{
			return;
		}
		
		var lockscreen = panel;
		
		// Unlike SetUIPanelDepthToParentAll, only the direct parent is checked; if it has no
		// UIPanel, no depth changes.
		var parent = CustomGameObject.Parent(lockscreen);
		if (parent != null)
		{
			var p = parent.GetComponent<UIPanel>();
			if (p != null)
			{
				var panelList = lockscreen.GetComponentsInChildren<UIPanel>(true);
				foreach(var item in panelList)
				{
					item.depth += p.depth;
				}
			}
		}
	}
	
	/// <summary>
	/// 親のカーソルを参照する
	/// </summary>
	public static void SetUIPanelDepthToParent(UIPanel panel)
	{
		if (panel == null)
		{
			return;
		}
		
		SetUIPanelDepthToParent(panel.gameObject);
	}


	/// <summary>
	/// The loaded object is handed to callback once it is parented.
	/// </summary>
	public static IEnumerator CreatePanelSync(string path, GameObject parent, int depth, GameCore.CallbackAndParam callback)
	{

		// The load is asynchronous, and the loop yields one frame at a time until the request
		// completes.
		var request = Resources.LoadAsync<GameObject>("UI/" + path);

		while (!request.isDone) {
			yield return null;
		}

		// The object is instantiated unparented, gets its depth, is then parented, and only then
		// is passed to callback. A null request.asset makes Instantiate throw.
		GameObject gameObject = Object.Instantiate(request.asset) as GameObject;
		gameObject.name = path.Replace("/",string.Empty).Replace("\\",string.Empty);
		if(gameObject.GetComponent<UIPanel>()){
			gameObject.GetComponent<UIPanel>().depth = depth;
		}
		CustomGameObject.SetParent(gameObject, parent);
		callback(gameObject);

		yield return null;
	}


	/// <summary>
	/// ボタンのアクションを設定する
	/// </summary>
	/// <param name="gameObject"></param>
	/// <param name="callback"></param>
	/// <param name="se"></param>
	public static void UpdateButtonAction(GameObject gameObject, GameCore.Callback callback, int se = 1)
	{
		// A null object is ignored; a non-null one must carry a ButtonAction, since the component
		// is used without a check.
		if (gameObject == null)
		{
			return;
		}
		
		// Each overload writes only its own ButtonAction fields and leaves the others as they
		// were; se defaults to 1.
		gameObject.GetComponent<ButtonAction>().callback = callback;
		gameObject.GetComponent<ButtonAction>().SE = se;
	}
	
	/// <summary>
	/// ボタンのアクションを設定する
	/// </summary>
	/// <param name="gameObject"></param>
	/// <param name="callback"></param>
	/// <param name="param"></param>
	/// <param name="se"></param>
	public static void UpdateButtonAction(GameObject gameObject, GameCore.CallbackAndParam callback, object param, int se = 1)
	{
		if (gameObject == null)
		{
			return;
		}
		
		ButtonAction action = gameObject.GetComponent<ButtonAction>();
		
		// param is stored next to the callback in setParam, so both are replaced together.
		action.callbackParam = callback;
		action.setParam = param;
		action.SE = se;
	}
	
	/// <summary>
	/// ボタンのアクションを設定する
	/// </summary>
	/// <param name="gameObject"></param>
	/// <param name="targetName"></param>
	/// <param name="targetMethod"></param>
	/// <param name="se"></param>
	public static void UpdateButtonAction(GameObject gameObject, string targetName, string targetMethod, int se = 1)
	{
		if (gameObject == null)
		{
			return;
		}
		
		// The target is given as an object name and a method name in strings, not as a delegate.
		gameObject.GetComponent<ButtonAction>().targetName = targetName;
		gameObject.GetComponent<ButtonAction>().targetMethod = targetMethod;
		gameObject.GetComponent<ButtonAction>().SE = se;
	}

	/// <summary>
	/// Longプレスのボタンのアクションです
	/// </summary>
	/// <param name="gameObject"></param>
	/// <param name="callback"></param>
	/// <param name="param"></param>
	/// <param name="se"></param>
	public static void UpdateLongButtonAction(GameObject gameObject, GameCore.CallbackAndParam callback, object param, int se = 1)
	{
		if (gameObject == null)
		{
			return;
		}
		
		ButtonAction action = gameObject.GetComponent<ButtonAction>();
		
		action.callbackParamLong = callback;
		action.setParamLong = param;
		action.SE = se;
	}

	/// <summary>
	/// Leaveのボタンのアクションです
	/// </summary>
	/// <param name="gameObject"></param>
	/// <param name="callback"></param>
	/// <param name="param"></param>
	/// <param name="se"></param>
	public static void UpdateLeaveButtonAction(GameObject gameObject, GameCore.CallbackAndParam callback, object param, int se = 1)
	{
		if (gameObject == null)
		{
			return;
		}
		
		ButtonAction action = gameObject.GetComponent<ButtonAction>();
		
		// Unlike the other button overloads, this one does not write SE.
		action.callbackParamLeave = callback;
		action.setParamLeave = param;
	}


	/// <param name="gameObject"></param>
	/// <param name="now"></param>
	/// <param name="max"></param>
	public static void UpdateSlider(GameObject gameObject, int now, int max)
	{
		if (gameObject == null)
		{
			return;
		}
		
		var slider =  gameObject.GetComponent<UISlider>();
		// GetComponent may return null, which the overload below ignores.
		UpdateSlider(slider, now, max);
	}
	
	/// <param name="slider"></param>
	/// <param name="now"></param>
	/// <param name="max"></param>
	public static void UpdateSlider(UISlider slider, int now, int max)
	{
		if (slider == null)
		{
			return;
		}
		
		// Example: now 30 and max 120 give value 0.25. A max of 0 or less gives 0, avoiding a
		// division by zero. The foreground is hidden whenever now or max is 0 or less.
		slider.value = max <= 0 ? 0 : ((float)now / max);
		slider.foregroundWidget.alpha = max <= 0 || now <= 0 ? 0 : 1;
	}
	
	/// <param name="sprite"></param>
	/// <param name="now"></param>
	/// <param name="max"></param>
	public static void UpdateSpriteSlider(UISprite sprite, int now, int max)
	{
		// Same ratio as UpdateSlider with no clamping, so now above max gives an amount above 1.
		float amount = max <= 0 ? 0 : ((float)now / max);
		UpdateSpriteSlider(sprite, amount);
	}
	
	/// <param name="gameObject"></param>
	/// <param name="now"></param>
	/// <param name="max"></param>
	public static void UpdateSpriteSlider(GameObject gameObject, int now, int max)
	{
		float amount = max <= 0 ? 0 : ((float)now / max);
		UpdateSpriteSlider(gameObject, amount);
	}
	
	/// <param name="gameObject"></param>
	/// <param name="amount"></param>
	public static void UpdateSpriteSlider(GameObject gameObject, float amount)
	{
		if (gameObject == null)
		{
			return;
		}
		
		UpdateSpriteSlider(gameObject.GetComponent<UISprite>(), amount);
	}
	
	/// <param name="sprite"></param>
	/// <param name="amount"></param>
	public static void UpdateSpriteSlider(UISprite sprite, float amount)
	{
		// Only sprites of type Filled change; any other sprite type returns untouched.
		if (sprite == null || sprite.type != UIBasicSprite.Type.Filled)
		{
			return;
		}
		
		sprite.fillAmount = amount;
		// The sprite is hidden when the amount is 0 or less and fully shown otherwise.
		sprite.alpha = amount <= 0 ? 0 : 1;
	}

	/// <summary>
	/// Recolors matching widgets on the object and its descendants; includeAvtive is passed as
	/// GetComponentsInChildren's includeInactive argument.
	/// </summary>
	public static void UpdateAllColor(GameObject gameObject, Color color, bool includeAvtive = false)
	{
		foreach(var item in gameObject.GetComponentsInChildren<UILabel>(includeAvtive))
		{
			item.color = color;
		}
		
		foreach(var item in gameObject.GetComponentsInChildren<UISprite>(includeAvtive))
		{
			// Sprites take only the RGB of color and keep their own alpha.
			var col = item.color;
			col.r = color.r;
			col.g = color.g;
			col.b = color.b;

			item.color = col;
		}
		
		foreach(var item in gameObject.GetComponentsInChildren<UITexture>(includeAvtive))
		{
			item.color = color;
		}
		
		foreach(var item in gameObject.GetComponentsInChildren<UIButton>(includeAvtive))
		{
			// ResetDefaultColor runs before the stored default, hover and pressed colors are
			// overwritten, so every button state shows the same color.
			item.ResetDefaultColor();
			item.defaultColor = color;
			item.hover = color;
			item.pressed = color;
		}
		
		foreach(var item in gameObject.GetComponentsInChildren<UIButtonColor>(includeAvtive))
		{
			var button = item;
			button.defaultColor = color;
			button.hover = color;
			button.pressed = color;
		}
	}
	
	/// <summary>
	/// 指定オブジェクトの色を変化する
	/// </summary>
	public static void UpdateColor(GameObject gameObject, Color color)
	{
		// Unlike UpdateAllColor, this touches only components on this object, and sprites get the
		// full color including alpha.
		foreach(var item in gameObject.GetComponents<UILabel>())
		{
			item.color = color;
		}
		
		foreach(var item in gameObject.GetComponents<UISprite>())
		{
			item.color = color;
		}
		
		foreach(var item in gameObject.GetComponents<UITexture>())
		{
			item.color = color;
		}

		foreach(var item in gameObject.GetComponents<UIButton>())
		{
			item.ResetDefaultColor();
			item.defaultColor = color;
			item.hover = color;
			item.pressed = color;
		}
	}
	
	/// <summary>
	/// Only the object itself is changed. All four button state sprites get the same name, so
	/// hovering or pressing does not swap the sprite.
	/// </summary>
	public static void UpdateAllSprite(GameObject gameObject, string spriteName)
	{
		var sprite = gameObject.GetComponent<UISprite>();
		if (sprite)  
		{
			sprite.spriteName = spriteName;
		}
		
		var button = gameObject.GetComponent<UIButton>();
		if (button)  
		{
			button.hoverSprite = spriteName;
			button.pressedSprite = spriteName;
			button.normalSprite = spriteName;
			button.disabledSprite = spriteName;
		}
	}


	/// <summary>
	/// リンク先を開く
	/// </summary>
	/// <param name="url"></param>
	public static void OpenLink(string url)
	{
		// The url goes to Application.OpenURL unchanged.
		Application.OpenURL(url);
	}
}
