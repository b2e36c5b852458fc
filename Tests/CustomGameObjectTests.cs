/*
 * Checks CustomGameObject's hierarchy, component and transform helpers, called both as statics and
 * as extension methods, on objects built under one root. Dispose resets the engine after each
 * test.
 */
using System;
using UnityEngine;
using Xunit;

public class CustomGameObjectTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets a fresh root.
	/// </summary>
	readonly GameObject root = new GameObject("Root");

	public void Dispose() { Engine.Reset(); }

	GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		CustomGameObject.SetParent(go, parent);
		return go;
	}

	[Fact]
	public void FindChildWalksTheWholePath()
	{
		var a = Child(root, "A");
		var b = Child(a, "B");
		var c = Child(b, "C");
		// The decoy B and C directly under root make sure the lookup follows the path step by step
		// rather than matching a name at any depth.
		Child(root, "B");
		Child(root, "C");
		Assert.Same(c, CustomGameObject.FindChild(root, "A/B/C"));
		Assert.Same(b, root.FindChild("A/B"));
		Assert.Same(c, a.FindChild("B/C"));
	}

	[Fact]
	public void FindChildOfAMissingStepIsNull()
	{
		var b = Child(Child(root, "A"), "B");
		Child(b, "C");
		Assert.Null(CustomGameObject.FindChild(root, "A/X"));
		// B exists only under A, so the path "B/C" from root finds nothing: the first step is
		// looked up among root's direct children only.
		Assert.Null(CustomGameObject.FindChild(root, "B/C"));
		Assert.Null(CustomGameObject.FindChild(root, "A/B/C/D"));
		Assert.Null(CustomGameObject.FindChild(null, "A"));
		Assert.Null(CustomGameObject.FindComponent<UISprite>(root, "A/B/Missing"));
	}

	[Fact]
	public void AddComponentSafeAddsOnlyOnce()
	{
		var first = CustomGameObject.AddComponentSafe<UISprite>(root);
		var second = root.AddComponentSafe<UISprite>();
		Assert.Same(first, second);
		Assert.Single(root.GetComponents<UISprite>());
	}

	[Fact]
	public void AllClearChildEmptiesAtFrameEndImmediateAtOnce()
	{
		var a = Child(root, "A");
		Child(a, "A1");
		Child(a, "A2");
		var b = Child(root, "B");
		Child(b, "B1");
		// AllClearChild removes the children only at the next frame, so both are still counted
		// until Engine.Step. AllClearChildImmediate empties b at once, and b itself stays under
		// root.
		CustomGameObject.AllClearChild(a);
		Assert.Equal(2, CustomGameObject.GetChildCount(a));
		Engine.Step();
		Assert.Equal(0, CustomGameObject.GetChildCount(a));
		CustomGameObject.AllClearChildImmediate(b);
		Assert.Equal(0, b.GetChildCount());
		Assert.Single(CustomGameObject.GetChilds(root), b);
	}

	[Fact]
	public void SetParentKeepsLocalPositionAndAxisSettersKeepTheOthers()
	{
		var parent = Child(root, "Parent");
		parent.transform.localPosition = new Vector3(100f, 50f, 0f);
		parent.SetScale(2f);
		var obj = new GameObject("Obj");
		// The local position set before parenting survives SetParent: it stays (1,2,3) despite the
		// parent's offset of (100,50,0) and scale of 2.
		CustomGameObject.SetPosition(obj, 1f, 2f, 3f);
		CustomGameObject.SetParent(obj, parent);
		Assert.Same(parent, obj.Parent());
		Assert.Equal(new Vector3(1f, 2f, 3f), CustomGameObject.LocalPosition(obj));
		CustomGameObject.SetPositionX(obj, 5f);
		obj.SetPositionY(6f);
		// X set to 5 and Y to 6 give (5,6,3); adding 1 on each axis gives (6,7,4).
		obj.AddPosition(1f, 1f, 1f);
		Assert.Equal(new Vector3(6f, 7f, 4f), obj.LocalPosition());
		// The parent's scale is 2 on every axis; setting only Y to 3 gives (2,3,2).
		CustomGameObject.SetScaleY(parent, 3f);
		Assert.Equal(new Vector3(2f, 3f, 2f), CustomGameObject.GetScale(parent));
	}
}
