/*
 * Unit tests for the Pridarix helpers, where each test builds its inputs directly and checks the
 * results. The helpers covered are the timer, the animator scrubbing, interpolation, the threaded
 * action wait, and the two enumerable wrappers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pridarix;
using Pridarix.Animators;
using Pridarix.Interpolation;
using UnityEngine;
using Xunit;

public class PridarixTests
{
	[Fact]
	public void TimerMeasuresFromItsResetAndMarksTheElapsedTimes()
	{
		// Creation happens at time 10 and fixed time 9, so the marks at 12.5 and 11 read 2.5 and 2
		// seconds.
		Time.time = 10f;
		Time.fixedTime = 9f;
		var timer = new TimerManager();
		Time.time = 12.5f;
		Time.fixedTime = 11f;

		Assert.Equal(2.5f, timer.Mark("frame"));
		Assert.Equal(2f, timer.MarkFixed("fixed"));
		Assert.Equal(new[] { "frame:2.5", "fixed:2" }, timer.TimeMarks.Select(m => m.Key + ":" + m.Value));

		timer.Reset();
		Assert.Equal(0f, timer.TimeElapsed);
		Assert.Empty(timer.TimeMarks);
	}

	[Fact]
	public void AnimatorIsScrubbedBySecondsClampedAndWrappedOnALoop()
	{
		var animated = new GameObject("door");
		animated.AddComponent<Animator>().length = 2f;

		var controller = AnimatorControllerSimple.Factory(animated);
		Assert.True(controller.Initialized);
		controller.SetTime(1f);
		Assert.Equal(0.5f, controller.currentTime);
		// With a length of 2 seconds, 1 s gives 0.5, and 5 s is clamped to 1.
		controller.SetTime(5f);
		Assert.Equal(1f, controller.currentTime);

		controller.SetLoop(true);
		// On a loop, -0.5 s wraps to 1.5 s, which is 0.75 of 2.
		controller.SetTime(-0.5f);
		Assert.Equal(0.75f, controller.currentTime);

		// The range starts at 0.5 s (0.25 of 2), and time 0 lands on that start.
		var part = AnimatorControllerSimple.Factory(animated, 0.5f, 1.5f);
		Assert.Equal(0.25f, part.currentTime);
		part.SetTime(0f);
		Assert.Equal(0.25f, part.currentTime);

		Assert.False(AnimatorControllerSimple.Factory(new GameObject("still")).Initialized);
	}

	[Fact]
	public void CommonInterpolationPassesThroughThePoints()
	{
		var interpolation = Interpolate.Common(new double[] { 0, 1, 2, 3 }, new double[] { 0, 1, 4, 9 });

		// The points lie on y = x², so node 2 must return exactly 4, to 9 digits.
		Assert.Equal(4.0, interpolation.Interpolate(2.0), 9);
		Assert.InRange(interpolation.Interpolate(1.5), 1.0, 4.0);
	}

	[Fact]
	public void WaitForCompleteEndsOnceTheActionRan()
	{
		bool ran = false;
		RunToEnd(new ThreadedAction(() => { Thread.Sleep(50); ran = true; }).WaitForComplete());
		Assert.True(ran);

		// The exception thrown in the action must come out of the enumerator with its own message.
		var failing = new ThreadedAction(() => { throw new System.InvalidOperationException("failed"); }).WaitForComplete();
		Assert.Equal("failed", Assert.Throws<System.InvalidOperationException>(() => RunToEnd(failing)).Message);
	}

	static void RunToEnd(System.Collections.IEnumerator wait)
	{
		// Moves the wait forward one step per millisecond and fails the test after 10000 steps.
		for (int frames = 0; wait.MoveNext(); frames++)
		{
			Assert.True(frames < 10000);
			Thread.Sleep(1);
		}
	}

	[Fact]
	public void SafeEnumerableHoldsTheLockForTheWholeLoop()
	{
		var gate = new object();
		var held = new List<bool>();
		foreach (var item in new SafeEnumerable<int>(new[] { 1, 2 }, gate))
		{
			held.Add(Monitor.IsEntered(gate));
		}
		Assert.Equal(new[] { true, true }, held);
		// The lock must be released once the loop ends.
		Assert.False(Monitor.IsEntered(gate));
	}

	[Fact]
	public void SmartEnumerableMarksTheFirstAndLastEntries()
	{
		var entries = new SmartEnumerable<string>(new[] { "a", "b", "c" }).Select(e => e.Value + e.Index + e.IsFirst + e.IsLast);
		Assert.Equal(new[] { "a0TrueFalse", "b1FalseFalse", "c2FalseTrue" }, entries);

		var single = new SmartEnumerable<int>(new[] { 7 }).Single();
		Assert.True(single.IsFirst && single.IsLast);
		Assert.Empty(new SmartEnumerable<int>(new int[0]));
	}
}
