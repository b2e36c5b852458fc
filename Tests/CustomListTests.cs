/*
 * Checks CustomList's helpers on null, empty, one-item and twenty-item lists, plus
 * CustomDictionary.AddOrReplase. Dispose resets the engine after each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CustomListTests : IDisposable
{
	public void Dispose() { Engine.Reset(); }

	[Fact]
	public void EmptyAndNullListsGiveNothing()
	{
		var empty = new List<string>();
		Assert.True(CustomList.IsEmpty(empty));
		Assert.True(CustomList.IsEmpty<string>(null));
		// On an empty list, GetLast and GetRandom return null instead of throwing.
		Assert.Null(CustomList.GetLast(empty));
		Assert.Null(CustomList.GetRandom(empty));
		Assert.Empty(CustomList.Shuffle(empty));
		var ids = new List<int>();
		ids.RemoveDistinct();
		Assert.Empty(ids);
	}

	[Fact]
	public void OneItemListGivesThatItem()
	{
		var one = new List<string> { "a" };
		Assert.False(one.IsEmpty());
		Assert.Equal("a", CustomList.GetLast(one));
		Assert.Equal("a", CustomList.GetRandom(one));
		Assert.Equal(new[] { "a" }, CustomList.Shuffle(one));
		var ids = new List<int> { 7 };
		ids.RemoveDistinct();
		Assert.Equal(new[] { 7 }, ids);
	}

	[Fact]
	public void GetLastAndShuffleOnSeveralItems()
	{
		var list = Enumerable.Range(1, 20).ToList();
		Assert.Equal(20, CustomList.GetLast(list));
		var shuffled = CustomList.Shuffle(list);
		// Shuffle reorders the list in place and returns the same list; sorting it gives 1..20
		// again, so no item is lost or repeated.
		Assert.Same(list, shuffled);
		Assert.Equal(Enumerable.Range(1, 20), shuffled.OrderBy(x => x));
		for (int i = 0; i < 50; i++) Assert.InRange(CustomList.GetRandom(list), 1, 20);
	}

	[Fact]
	public void RemoveDistinctKeepsFirstOfEachInOrder()
	{
		// Later duplicates are dropped and the first occurrences keep their order: 3,1,3,2,1,3
		// becomes 3,1,2.
		var ids = new List<int> { 3, 1, 3, 2, 1, 3 };
		ids.RemoveDistinct();
		Assert.Equal(new[] { 3, 1, 2 }, ids);
	}

	[Fact]
	public void AddOrReplaseAddsThenReplaces()
	{
		var dict = new Dictionary<int, string>();
		// The second call for key 1 replaces "a" with "b" instead of throwing on the duplicate
		// key.
		dict.AddOrReplase(1, "a");
		CustomDictionary.AddOrReplase(dict, 1, "b");
		Assert.Single(dict);
		Assert.Equal("b", dict[1]);
	}
}
