/*
 * Checks that boot gives default user data and builds the static lists, and that user data saved
 * with SaveUserData is read back on a later start with only that one file copied into a fresh
 * directory. Test parallelization is disabled for the whole assembly, since tests across classes
 * change shared static state such as DataClass.Instance and the ad plug-ins' static flags.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	[Fact]
	public void BootReadsUserDataBuildsListsAndSavesForTheNextStart()
	{
		Scene.Start(dir);
		DataClass data = DataClass.Instance;
		// Before DataInit the arrow count already equals DCConst.maxArrowNum.
		Assert.Equal(DCConst.maxArrowNum, data.userData.ArrowNum);

		data.DataInit();
		Assert.Equal(new[] { "char01", "char02" }, CharStatic.list.Select(c => c.id));
		Assert.Equal(new[] { "bg01", "bg02" }, BackgroundStatic.list.Select(b => b.id));
		Assert.Equal(3, BoostStatic.list.Count);
		UserData user = data.userData;
		Assert.Equal("char01", user.SelectedChar);
		Assert.Equal("bg01", user.SelectedBg);

		user.GemNum = 42;
		user.ArrowNum = 2;
		user.purchasedItemList.Add("char02");
		user.SelectedChar = "char02";
		user.bestScoreEver = 1234;
		user.bestDistanceEver = 56.5f;
		data.SaveUserData();

		// The next start, with the saved file only.
		string next = Path.Combine(dir, "next");
		Directory.CreateDirectory(next);
		// Only userData is copied, so every value read back must come from that file.
		File.Copy(Path.Combine(dir, "userData" + DCConst.fileExtString), Path.Combine(next, "userData" + DCConst.fileExtString));
		Scene.Start(next);
		DataClass again = DataClass.Instance;
		// The new start makes a new DataClass and a new UserData, so matching values show a read
		// from disk.
		Assert.NotSame(data, again);
		again.DataInit();
		UserData read = again.userData;
		Assert.NotSame(user, read);
		Assert.Equal(42, read.GemNum);
		Assert.Equal(2, read.ArrowNum);
		Assert.Equal("char02", read.SelectedChar);
		Assert.Contains("char02", read.purchasedItemList);
		Assert.Equal(1234L, (long)read.bestScoreEver);
		Assert.Equal(56.5f, (float)read.bestDistanceEver);
		Assert.Empty(EngineHost.Errors);
	}
}
