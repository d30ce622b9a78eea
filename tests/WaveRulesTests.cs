/*
 * Checks Game's static wave rules: how many groups and members a wave gets, which enemy type,
 * class and colour it draws, and the wrapped difference of two angles. The last test uses a
 * Playfield to check that losing the population ends the game. Rules that draw at random are
 * called many times under a fixed UnityEngine.Random seed and judged by the set of values seen.
 */
using System.Collections.Generic;
using Xunit;

public class WaveRulesTests
{
	[Fact]
	public void GroupCountGrowsByOneAWaveThenByOneEveryFifthWave()
	{
		// Waves 1 to 4 add one group each; from wave 5 the count rises by one every fifth wave, so
		// 5 at waves 5 and 9, 6 at 10, and 8 at 20.
		Assert.Equal(new int[] { 1, 4, 5, 5, 6, 8 }, new int[] { Game.GetGroupCount(1), Game.GetGroupCount(4), Game.GetGroupCount(5), Game.GetGroupCount(9), Game.GetGroupCount(10), Game.GetGroupCount(20) });
	}

	[Fact]
	public void GroupMemberCountShrinksForStrongerTypes()
	{
		// Wave 9 gives 6 members before the type's share.
		int[] expected = { 6, 4, 4, 3, 2, 2, 1, 1, 1, 6 };
		for (int type = 0; type < 10; type++)
		{
			Assert.Equal(expected[type], Game.GetGroupMemberCount(9, type));
		}
	}

	[Fact]
	public void EnemyTypeFollowsTheWaveClass()
	{
		UnityEngine.Random.seed = 1;
		for (int i = 0; i < 200; i++)
		{
			// Each wave class limits the types: wave 18 allows 0, 3 and 6, wave 13 allows 1 and 4,
			// and wave 6 allows only 2. The 200 draws under seed 1 make any stray type likely to
			// show.
			Assert.Contains(Game.GetEnemyType(18, 1), new int[] { 0, 3, 6 });
			Assert.Contains(Game.GetEnemyType(13, 1), new int[] { 1, 4 });
			Assert.Contains(Game.GetEnemyType(6, 1), new int[] { 2 });
			Assert.Equal(0, Game.GetEnemyType(1, 1));
			Assert.InRange(Game.GetEnemyType(5, 1), 0, 1);
		}
		Assert.Equal(2, Game.GetEnemyType(15, 1));
		Assert.Equal(8, Game.GetEnemyType(45, 1));
		// Past wave 45 the cycle starts again: a drone wave, then a bomber wave, as EndWave names them.
		Assert.Equal(0, Game.GetEnemyType(50, 1));
		Assert.Equal(1, Game.GetEnemyType(55, 1));
	}

	[Fact]
	public void ClassTypeRisesATierForRollsAboveTheWave()
	{
		UnityEngine.Random.seed = 2;
		HashSet<int> seen = new HashSet<int>();
		for (int i = 0; i < 300; i++)
		{
			seen.Add(Game.GetClassType(16, 2));
		}
		// At wave 16 and tier 2, some of 300 rolls come above the wave and lift the type from 2 to
		// 5, and no other type appears.
		Assert.Equal(new HashSet<int> { 2, 5 }, seen);
	}

	[Fact]
	public void ColorIsPrimaryEarlyThenMixedAndLaterForStrongerTiers()
	{
		UnityEngine.Random.seed = 3;
		HashSet<int> early = new HashSet<int>(), tierShifted = new HashSet<int>(), late = new HashSet<int>();
		for (int i = 0; i < 500; i++)
		{
			early.Add(Game.GetColor(6, 0));
			tierShifted.Add(Game.GetColor(16, 3));
			late.Add(Game.GetColor(20, 0));
		}
		Assert.Equal(new HashSet<int> { 1, 2, 4 }, early);
		Assert.Equal(new HashSet<int> { 1, 2, 4 }, tierShifted);
		// Wave 6 draws only the colours 1, 2 and 4. Wave 20 also draws 3, 5, 6 and 7, but a tier-3
		// draw at wave 16 is still held to 1, 2 and 4.
		Assert.Equal(new HashSet<int> { 1, 2, 3, 4, 5, 6, 7 }, late);
	}

	[Fact]
	public void AngleDiffWrapsIntoHalfATurn()
	{
		// The difference is the first angle minus the second, wrapped into half a turn either way:
		// 6.0 - 0.2 = 5.8, less 2π (6.283), gives -0.483, and swapping the arguments flips the
		// sign.
		Assert.Equal(-0.483f, Game.GetAngleDiff(6.0f, 0.2f), 3);
		Assert.Equal(0.483f, Game.GetAngleDiff(0.2f, 6.0f), 3);
		Assert.Equal(1f, Game.GetAngleDiff(1.5f, 0.5f), 3);
	}

	[Fact]
	public void ReducingPopulationToZeroEndsTheGame()
	{
		Game game = Play.Playfield();
		// Leaving 1 keeps the game going. Removing 1000 more stops at 0 rather than going below
		// it, and ends the game.
		game.ReducePopulation(game.population - 1);
		Assert.False(game.gameOver);
		game.ReducePopulation(1000);
		Assert.Equal(0, game.population);
		Assert.True(game.gameOver);
	}
}
