/*
 * Plays one example round in a temporary data folder and checks both what it reports and what it
 * saved. The checks cover the STARTGAME, GAME_NORMAL, DIE event run, two arrows spent and no
 * hearts left. They also check that the saved score, best score, distance, coins, gems and arrows
 * equal the round's.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ExampleTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	[Fact]
	public void TheExampleRoundScoresTravelsAndSavesWhatItPlayed()
	{
		Program.Round round = Program.Play(dir, 3600);

		Assert.Equal(new[] { "STARTGAME", "GAME_NORMAL", "DIE" }, round.Events);
		Assert.Equal(round.ArrowsBefore - 2, round.ArrowsAfter);
		Assert.True(round.Shots > 0 && round.Score > 0 && round.Distance > 0);
		Assert.Equal(0, round.Hearts);
		// Earned gems are half the distance, rounded up.
		Assert.Equal(Mathf.CeilToInt(round.Distance / 2), round.EarnedGems);

		UserData saved = DCFileManager.ByteArrayToObject<UserData>(File.ReadAllBytes(round.SavedFile));
		Assert.Equal(round.Score, (long)saved.lastScore);
		Assert.Equal(round.Score, (long)saved.bestScoreEver);
		Assert.Equal(round.Distance, (float)saved.lastDistance);
		Assert.Equal(round.Coins, (int)saved.lastCoin);
		Assert.Equal(round.Gems, saved.GemNum);
		Assert.Equal(round.ArrowsAfter, saved.ArrowNum);
		Assert.Empty(EngineHost.Errors);
	}
}
