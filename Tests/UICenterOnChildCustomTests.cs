/*
 * Builds a scroll view holding a grid of four children spaced 100 apart on x, then checks how
 * UICenterOnChildCustom swaps an edge child for its inner neighbour. The first and last children
 * are set as break objects, with the second and third as the objects used in their place. onStart
 * counts each centring that begins, and onFinished flags the end of the move.
 */
using System;
using UnityEngine;
using Xunit;

public class UICenterOnChildCustomTests : IDisposable
{
	readonly GameObject view = new GameObject("View");
	readonly UICenterOnChildCustom center;
	readonly GameObject[] items = new GameObject[4];
	int starts;
	bool finished;

	public UICenterOnChildCustomTests()
	{
		view.AddComponent<UIScrollView>();
		var grid = new GameObject("Grid");
		grid.SetParent(view);
		center = grid.AddComponent<UICenterOnChildCustom>();
		for (int i = 0; i < items.Length; i++) {
			items[i] = new GameObject("Item" + i);
			items[i].SetParent(grid);
			items[i].SetPositionX(100f * i);
		}
		center.breakStartObject = items[0];
		center.backStartBackObject = items[1];
		center.breakEndObject = items[3];
		center.backEndBackObject = items[2];
		center.onStart = () => starts++;
		center.onFinished = () => finished = true;
	}

	public void Dispose() { Engine.Reset(); }

	[Fact]
	public void EdgeChildIsReplacedByTheOneInside()
	{
		center.CenterOn(items[3].transform);
		Assert.Same(items[2], center.centeredObject);
		Assert.Equal(1, starts);
		Engine.Run(300, () => finished);
		// Item 2 sits at x 200, so centring it moves the view to -200.
		Assert.Equal(-200f, view.transform.localPosition.x, 1);
		center.CenterOn(items[1].transform);
		Assert.Same(items[1], center.centeredObject);
		Assert.Equal(2, starts);
	}

	[Fact]
	public void RecenterOnTheFirstChildGoesToTheSecond()
	{
		center.Recenter();
		Assert.Same(items[1], center.centeredObject);
		Assert.Equal(1, starts);
		Engine.Run(300, () => finished);
		Assert.Equal(-100f, view.transform.localPosition.x, 1);
	}
}
