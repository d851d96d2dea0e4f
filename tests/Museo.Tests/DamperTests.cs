using Pridarix;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DamperTests
{
	[Fact]
	public void FirstCallSnapsLaterCallsMoveTowardTheForceAndALongGapSnaps()
	{
		var damper = new Damper(0.4f);

		// The first call snaps to the force. The second call, at the same time 1, keeps 5 because
		// no time has passed.
		Assert.Equal(5f, damper.Integrate(5f, 1f));
		Assert.Equal(5f, damper.Integrate(10f, 1f));
		for (int i = 1; i <= 10; i++)
		{
			damper.Integrate(10f, 1f + 0.02f * i);
		}
		Assert.InRange(damper.Value, 7f, 10f);
		Assert.True(damper.Derivative1 > 0f);

		// The jump from 1.2 to 3 counts as a long gap, so the value snaps to the force and
		// Derivative1 is zeroed.
		Assert.Equal(-3f, damper.Integrate(-3f, 3f));
		Assert.Equal(0f, damper.Derivative1);
	}

	[Fact]
	public void NullForceKeepsTheTargetOnlyWhenPersistentAndForceNextFillsItOnce()
	{
		// With the fourth argument true, a null force keeps the last target of 3.
		var persistent = new Damper(0.4f, null, null, true, null);
		persistent.Integrate(3f, 0f);
		persistent.Integrate(null, 0.1f);
		Assert.Equal(3f, persistent.Force);

		var plain = new Damper(0.4f, () => 9f);
		// At time 0 the explicit force 3 is used rather than ExternalForce.
		Assert.Equal(3f, plain.Integrate(3f, 0f));
		plain.ExternalForce = null;
		// ForceNext is used for one call and then cleared. After that a null force stays null.
		plain.ForceNext = 7f;
		plain.Integrate(null, 0.1f);
		Assert.Equal(7f, plain.Force);
		Assert.Null(plain.ForceNext);
		plain.Integrate(null, 0.2f);
		Assert.Null(plain.Force);
	}

	[Fact]
	public void IntegrateWithoutArgumentsReadsFrameOrFixedTime()
	{
		// With useFixedUpdate true, the damper reads Time.fixedTime. With null it reads Time.time.
		var damper = new Damper(0.4f) { useFixedUpdate = true };
		Time.time = 2f;
		Time.fixedTime = 5f;
		damper.Integrate();
		Assert.Equal(5f, damper.IntegrationTime);

		damper.useFixedUpdate = null;
		Time.time = 6f;
		damper.Integrate();
		Assert.Equal(6f, damper.IntegrationTime);
	}

	[Fact]
	public void EaseInOutSlowsInsideTheCutOffAndNeverPassesTheLimits()
	{
		float value = 2f;
		// Value 2 lies inside the cut-off 10, so the step 2 is scaled by 0.216 to 0.432, giving
		// 2.432.
		Assert.Equal(0.216f, Damper.EaseInOut(ref value, 2f, 0f, 10f, 100f, 10f), 3);
		Assert.Equal(2.432f, value, 3);

		value = 50f;
		// At 50 the value is clear of both cut-offs, so the factor is 1 and the full step applies.
		Assert.Equal(1f, Damper.EaseInOut(ref value, 10f, 0f, 10f, 100f, 10f));
		Assert.Equal(60f, value);

		value = 1f;
		// Steps are clamped to the limits: -5 from 1 stops at 0, and +5 stops at 3.
		Damper.EaseInOut(ref value, -5f, 0f, null, 3f, null);
		Assert.Equal(0f, value);
		value = 1f;
		Damper.EaseInOut(ref value, 5f, 0f, null, 3f, 0f);
		Assert.Equal(3f, value);

		var vector = new Vector3(1f, 2f, 3f);
		// Only the component along the direction (0,1,0) moves, and x and z are kept.
		Damper.EaseInOut(ref vector, new Vector3(0f, 1f, 0f), 2f, 0f, 10f, 100f, 10f);
		Assert.Equal(2.432f, vector.y, 3);
		Assert.Equal(1f, vector.x);
		Assert.Equal(3f, vector.z);
	}

	[Fact]
	public void UnitySmoothDampApproachesLandsOnTheTargetWhenItWouldCrossAndCapsTheSpeed()
	{
		float velocity = 0f;
		Assert.InRange(Damper.UnitySmoothDamp(0f, 1f, ref velocity, 0.3f, float.PositiveInfinity, 0.02f), 0.001f, 0.1f);
		Assert.True(velocity > 0f);

		velocity = 100f;
		// Speed 100 over 0.1 s would pass the target 1, so the value lands on it and the velocity
		// is zeroed.
		Assert.Equal(1f, Damper.UnitySmoothDamp(0f, 1f, ref velocity, 0.3f, float.PositiveInfinity, 0.1f));
		Assert.Equal(0f, velocity);

		velocity = 0f;
		// A max speed of 1 over 0.1 s allows at most 0.1 of travel.
		Assert.InRange(Damper.UnitySmoothDamp(0f, 100f, ref velocity, 1f, 1f, 0.1f), 0f, 0.1f);
	}

	[Fact]
	public void DamperVSnapsThenMovesEachAxisTowardTheForce()
	{
		var damper = new DamperV(0.4f);
		var value = damper.Integrate(new Vector3(1f, 2f, 3f), 0f);
		Assert.Equal(3f, value.z);

		for (int i = 1; i <= 10; i++)
		{
			value = damper.Integrate(Vector3.zero, 0.02f * i);
		}
		Assert.InRange(value.x, 0f, 0.99f);
		Assert.InRange(value.z, 0f, 2.99f);

		Assert.Equal(4f, damper.Integrate(new Vector3(4f, 0f, 0f), 5f).x);
	}

	[Fact]
	public void KeyboardDampersReadInputAndResetTakesOnlyTheGivenNames()
	{
		var dampers = DampersManager.Dampers;
		try
		{
			Input.axes["Horizontal"] = 1f;
			Input.axes["Vertical"] = -0.5f;
			Input.keys.Add("space");
			DampersManager.Reset();

			Assert.Equal(1f, dampers["roll"].Integrate(null, 0f));
			Assert.Equal(1f, dampers["spinH"].Integrate(null, 0f));
			Assert.Equal(0f, dampers["forward"].Integrate(null, 0f));
			Assert.Equal(0.5f, dampers["brake"].Integrate(null, 0f));
			Assert.Equal(1f, dampers["charge1"].Integrate(null, 0f));
			Assert.Equal(0f, dampers["charge"].Integrate(null, 0f));

			// An unknown name is ignored. Only roll is cleared, and spinH keeps its value.
			DampersManager.Reset(new[] { "roll", "missing" });
			Assert.Null(dampers["roll"].IntegrationTime);
			Assert.Equal(0f, dampers["roll"].Value);
			Assert.Equal(1f, dampers["spinH"].Value);
		}
		finally
		{
			Input.axes.Clear();
			Input.keys.Clear();
			DampersManager.Reset();
		}
	}
}
