/*
 * Checks the puzzle rules one at a time. These cover ObjectReal's Euler comparison, called through
 * reflection, and swipe turns by screen place and direction. They also cover par and over-par
 * scoring, the clocks in normal and time-trial play, the speed-mode steps, the shrinking time
 * bonus, and GameControl's choice of objects and levels. Each test sets StaticConstanc values so
 * the rule shows within seconds; for example, a 1000-second clock leaves only the per-puzzle
 * timeout to fire.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules a puzzle rests on: ObjectReal's turns and equality, the scoring, the clocks and the
// speed modes, and GameControl's pick of the next object and level.
public class PuzzleRuleTests : Play
{
	[Fact]
	public void EqualityIsByQuarterTurnOnEachAxis()
	{
		ObjectReal objectReal = new ObjectReal();
		// bCheckEqual is private, so it is reached through Call and its boxed bool is unpacked.
		System.Func<Vector3, Vector3, bool> equal = (a, b) => (bool)Call(objectReal, "bCheckEqual", a, b);

		// An x of 359.9 wraps round to 0. An x of 84 degrees still matches 0 while 86 does not,
		// and a 90-degree difference on y or z does not match.
		Assert.True(equal(new Vector3(359.9f, 90f, 180f), new Vector3(0f, 90f, 180f)));
		Assert.True(equal(new Vector3(84f, 0f, 0f), new Vector3(0f, 0f, 0f)));
		Assert.False(equal(new Vector3(86f, 0f, 0f), new Vector3(0f, 0f, 0f)));
		Assert.False(equal(new Vector3(0f, 90f, 180f), new Vector3(0f, 90f, 270f)));
		Assert.False(equal(new Vector3(0f, 180f, 0f), new Vector3(0f, 90f, 0f)));
		// At an x of 90 one orientation has more than one Euler triple.
		Assert.True(equal(new Vector3(90f, 90f, 0f), new Vector3(90f, 0f, 270f)));
	}

	[Fact]
	public void SwipesTurnByTheirPlaceAndDirection()
	{
		Start("Level05", "wait 1.5");
		Quaternion qStart = Puzzle.transform.rotation;

		// A short swipe does nothing; left along the bottom turns about z one way and along the top
		// the other way; up in the middle turns about x.
		Do("swipe 640 360 640 400", "wait 0.4");
		// A 40-pixel drag counts as no swipe.
		Assert.True(Same(qStart, Puzzle.transform.rotation));
		Do("swipe 700 100 400 100", "wait 0.4");
		// Each expected rotation is built on the one before it, so the four swipes must be played
		// in this order.
		Quaternion qBack = Quaternion.Euler(new Vector3(0f, 0f, -90f)) * qStart;
		Assert.True(Same(qBack, Puzzle.transform.rotation));
		Do("swipe 640 300 640 500", "wait 0.4");
		Quaternion qUp = Quaternion.Euler(new Vector3(90f, 0f, 0f)) * qBack;
		Assert.True(Same(qUp, Puzzle.transform.rotation));
		Do("swipe 700 650 400 650", "wait 0.4");
		Assert.True(Same(Quaternion.Euler(new Vector3(0f, 0f, 90f)) * qUp, Puzzle.transform.rotation));
	}

	[Fact]
	public void OverParScoresButResetsTheStreak()
	{
		StaticConstanc.s_ComboAnswer = 4;
		Start("Level05", "wait 1.5");
		// Twenty turns first, enough for a rotation kept off unit length to stall a turn.
		for (int i = 0; i < 10; i++)
		{
			Do("key q", "wait 0.3", "axis Vertical -1", "wait 0.3");
		}
		int iPar = Private<int>(Puzzle.GetComponent<ObjectReal>(), "m_MiniMove");
		Solve();

		// Over par still scores 100 points per par move, but the bonus drops back to 1 and the
		// streak goes from 4 to 0.
		Assert.Equal(100 * iPar, StaticConstanc.s_Score);
		Assert.Equal(1, StaticConstanc.s_Bonus);
		Assert.Equal(0, StaticConstanc.s_ComboAnswer);
		Assert.Equal(2, StaticConstanc.s_Puzzle);
	}

	[Fact]
	public void TimeTrialScalesTheScoreByTimeLeftAndRefillsTheClock()
	{
		StaticConstanc.s_GameMode = (int)enumModeGame.TIMETRIAL;
		StaticConstanc.s_TimeGame = 30f;
		Start("Level05", "wait 1.5");
		int iPar = Private<int>(Puzzle.GetComponent<ObjectReal>(), "m_MiniMove");
		Solve();

		// With the clock at 30 seconds the score lands between 1.4 and 1.5 times the par score;
		// for a par of 4 that is 560 to 600. The clock is then refilled to between 59 and 60.
		Assert.InRange(StaticConstanc.s_Score, 100 * iPar * 14 / 10, 100 * iPar * 3 / 2);
		Assert.InRange(StaticConstanc.s_TimeGame, 59f, 60f);
		Assert.Equal(2, StaticConstanc.s_Bonus);
	}

	[Fact]
	public void APuzzleTimesOutOnlyOutsideTimeTrial()
	{
		StaticConstanc.s_Bonus = 5;
		// Outside time trial an idle puzzle times out within 13 seconds: the bonus falls from 5 to
		// 1, the puzzle count stays at 1 and s_CountChangeMode becomes 1.
		Start("Level05", "wait 13");
		Assert.Equal(1, StaticConstanc.s_Bonus);
		Assert.Equal(1, StaticConstanc.s_Puzzle);
		Assert.Equal(1, StaticConstanc.s_CountChangeMode);

		StaticConstanc.s_Bonus = 5;
		StaticConstanc.s_GameMode = (int)enumModeGame.TIMETRIAL;
		Host.Start("Level05");
		Do("wait 13");
		// In time trial the same wait leaves the bonus at 5.
		Assert.Equal(5, StaticConstanc.s_Bonus);
	}

	[Fact]
	public void SpeedModeRisesAfterTwentyAndFiftyPuzzles()
	{
		StaticConstanc.s_TimeGame = 1000f;
		StaticConstanc.s_MaxTime = 1000f;
		// Starting from 19, the first solve keeps speed mode 0 and the second raises it to 1.
		// Setting the count to 50 makes the next solve raise it to 2.
		StaticConstanc.s_CountChangeMode = 19;
		Start("Level05", "wait 1.5");
		Solve();
		Assert.Equal(0, StaticConstanc.s_SpeedMode);

		Do("wait 1.5");
		Solve();
		Assert.Equal(1, StaticConstanc.s_SpeedMode);
		Do("wait 1");
		// One second into mode 1, the per-puzzle countdown sits less than a second below
		// TIME_CHANGE[1].
		Assert.InRange(Private<float>(Puzzle.GetComponent<ObjectReal>(), "m_CountTimeEnd"), StaticConstanc.TIME_CHANGE[1] - 1f, StaticConstanc.TIME_CHANGE[1]);

		StaticConstanc.s_CountChangeMode = 50;
		Do("wait 0.5");
		Solve();
		Assert.Equal(2, StaticConstanc.s_SpeedMode);
	}

	[Fact]
	public void TheTimeBonusShrinksWithEverySolvedPuzzle()
	{
		foreach (int iReduct in new[] { 50, 100 })
		{
			StaticConstanc.s_CountReduct = iReduct;
			StaticConstanc.s_TimeGame = 30f;
			Host.Start("Level05");
			Do("wait 1.5");
			List<string> moves = Solution();
			foreach (string move in moves.GetRange(0, moves.Count - 1))
			{
				Do(move, "wait 0.4");
			}
			float fBefore = StaticConstanc.s_TimeGame;
			Do(moves[moves.Count - 1], "wait 0.4");

			// s_CountReduct grows by one per solve and stops at 100, so 50 becomes 51 and 100
			// stays 100. The bonus is TIME_BONUS[0] minus that percentage of it, so at 100 the
			// last move adds nothing.
			int iAfter = System.Math.Min(iReduct + 1, 100);
			float fBonus = StaticConstanc.TIME_BONUS[0] - iAfter * StaticConstanc.TIME_BONUS[0] / 100;
			// The expected clock is the reading before the last move, minus 22 frames of ticking,
			// plus the bonus.
			Assert.Equal(fBefore - 22 * Host.FRAME_TIME + fBonus, StaticConstanc.s_TimeGame, 0.01f);
			Assert.Equal(iAfter, StaticConstanc.s_CountReduct);
		}
	}

	[Fact]
	public void EachNewObjectIsUnusedAndSixChangesLoadAnotherLevel()
	{
		// A 1000-second clock keeps the game going while each 12-second wait lets the current
		// object time out.
		StaticConstanc.s_TimeGame = 1000f;
		StaticConstanc.s_MaxTime = 1000f;
		Start("Level05", "wait 0.1");
		GameControl control = Script<GameControl>();
		HashSet<int> used = new HashSet<int> { control.m_NumObject };
		for (int i = 1; i < 6; i++)
		{
			Do("wait 12");
			// Each timed-out object is replaced by one not yet used in this level and marked in
			// m_CheckItem, with m_NumChange counting the changes; the sixth time-out loads another
			// level.
			Assert.True(used.Add(control.m_NumObject));
			Assert.True(control.m_CheckItem[control.m_NumObject]);
			Assert.Equal(i, control.m_NumChange);
			Assert.Equal("Level05", Scene);
		}
		Do("wait 12");
		Assert.Matches("^Level(0[6-9]|1[0-4])$", Scene);
	}
}
