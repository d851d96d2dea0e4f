// UTF-8, CRLF, StyleCop

using System;
using System.Linq;
using UnityEngine;

namespace Pridarix
{
	/// <summary>
	/// Physically accurate spring-damper function for all variables.
	/// </summary>
	/// <remarks>
	/// State variables should have default values for fresh start (in build and in editor).
	/// Integration will be performed in Update (or FixedUpdate) if set in
	/// <see cref="useFixedUpdate"/>.
	/// </remarks>
	public class Damper
	{
		/// <summary>
		/// Limit step count for performance and numerical stability.
		/// </summary>
		protected int _maxSteps = 5;

		#region Constructors

		/// <summary>
		/// Api constructor.
		/// </summary>
		protected Damper()
		{
			// Clearing IntegrationTime here makes the first Integrate call snap straight to the
			// target instead of integrating from zero.
			Reset();
		}

		/// <summary>
		/// One parameter constructor.
		/// </summary>
		/// <param name="decayTime">To quick damp in 2 seconds set time to 1 as it's the half.</param>
		/// <remarks>Typically used for a single float state.</remarks>
		public Damper(float decayTime) : this(decayTime, null, null, null, null)
		{
		}

		/// <summary>
		/// Two parameters constructor.
		/// </summary>
		/// <param name="decayTime">To quick damp in 2 sec set to 1. Normal setting would be about 0.4.</param>
		/// <param name="externalForce">Callback with no parameters returning the value to be used instead of force if is null.</param>
		/// <remarks>
		/// Like using <see cref="Damper(float)"/> but with the ability to pass a lambda to get the external force.
		/// </remarks>
		public Damper(float decayTime, Func<float> externalForce) : this(decayTime, null, null, null, externalForce)
		{
		}

		/// <summary>
		/// Full constructor.
		/// </summary>
		/// <param name="decayTime">To quick damp in 2 sec set to 1. Normal setting would be about 0.4.</param>
		/// <param name="dampingRatio">1.0 is no bounce, 0.7 is good overshoot, less is more wobbly.</param>
		/// <param name="decayFraction">0.1f to decay in one successful integration to 10% of initial.</param>
		/// <param name="usePersistentForce">Use values from previous steps if missing, otherwise use zero.</param>
		/// <param name="externalForce">Callback with no parameters returning the value to be used instead of force if is null.</param>
		/// <remarks>There are other constructors for easier usage. You can assign parameters after some constructors.</remarks>
		public Damper(float decayTime, float? dampingRatio, float? decayFraction, bool? usePersistentForce, Func<float> externalForce)
			: this()
		{
			// Example with decayTime 0.4 and defaults: Omega0 = ln(10) / 0.4 * 1.7 ≈ 9.79 rad/s,
			// and TimeStepMin ≈ 0.128 s.
			InitParams(decayTime, dampingRatio, decayFraction, usePersistentForce);
			ExternalForce = externalForce;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the natural angular frequency, constant over time.
		/// </summary>
		public float Omega0 { get; protected set; }

		/// <summary>
		/// Gets the damping ration, constant over time.
		/// </summary>
		public float Zeta { get; protected set; }
		/// <summary>
		/// Gets the step time given to <see cref="Damper.Integrate()"/> so the integration won't be skipped.
		/// </summary>
		/// <remarks>All subsequent calls in the same frame with same given parameter will be skipped.</remarks>
		public float TimeStepMin { get; protected set; }

		/// <summary>
		/// Gets the access to the input value.
		/// </summary>
		public float Value { get; set; }
		/// <summary>
		/// Gets or sets the access to the input first time derivative.
		/// </summary>
		public float Derivative1 { get; set; }
		/// <summary>
		/// Gets or sets the access to the input second time derivative.
		/// </summary>
		public float Derivative2 { get; set; }
		/// <summary>
		/// Gets or sets the target value for integration. The force driving the output to the target value.
		/// </summary>
		public float? Force { get; set; }

		/// <summary>
		/// Gets or sets the next force.
		/// </summary>
		/// <remarks>Used as `next frame` force in integration.</remarks>
		public float? ForceNext { get; set; }

		/// <summary>
		/// Gets or sets the time in seconds.
		/// </summary>
		/// <remarks>Value is in engine timing used in integration.</remarks>
		public float? IntegrationTime { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether persisting force is stored between frames so that to skip
		/// the 'last force' before integration if force is null.
		/// Important when integration time vary between succesive frames(skipped or configured).
		/// </summary>
		public bool? usePersistentForce { get; set; }

		/// <summary>
		/// Gets or sets use fixed update.
		/// </summary>
		/// <value>
		/// If is null it will not be used anywhere.
		/// If is false, Update method is to be used.
		/// If is true, FixedUpdate method is to be used.
		/// </value>
		public bool? useFixedUpdate { get; set; }

		/// <summary>
		/// Gets or sets the external force.
		/// </summary>
		/// <remarks>Callback with no parameters. If set and not null, it gets polled in the integration.</remarks>
		public Func<float> ExternalForce { get; set; }

		#endregion

		#region Protected methods

		/// <summary>
		/// Initializes the damping parameters.
		/// </summary>
		/// <param name="decayTime">Time to decay to the given fraction.</param>
		/// <param name="dampingRatio">Damping ratio, 1 by default.</param>
		/// <param name="decayFraction">Fraction remaining after the decay time, 0.1 by default.</param>
		/// <param name="usePersistentForce">Use values from previous steps if missing, otherwise use zero.</param>
		protected void InitParams(float decayTime, float? dampingRatio, float? decayFraction, bool? usePersistentForce)
		{
			// The lower bound keeps the division in Omega0 finite.
			decayTime = Mathf.Clamp(decayTime, 1e-6f, 1e6f);
			// The bounds keep the log strictly negative, so Omega0 stays positive. A fraction of 1
			// would make Omega0 zero and TimeStepMin infinite.
			decayFraction = Mathf.Clamp(decayFraction ?? 0.1f, 1e-6f, 0.99f);
			dampingRatio = Mathf.Clamp(dampingRatio ?? 1f, 0f, 10f);
			// Omega0 is 1.7 times the plain log-decay rate, so decayTime is not exactly the time
			// to reach decayFraction.
			float factor = 1.7f;
			Omega0 = -Mathf.Log(decayFraction.Value) / decayTime * factor;
			Zeta = dampingRatio.Value;
			// One fifth of the natural period 2π/Omega0. The step count and the snap-to-target
			// threshold are both derived from it.
			TimeStepMin = 0.2f * (2f * Mathf.PI / Omega0);
			this.usePersistentForce = usePersistentForce;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// To be called in the Update.
		/// </summary>
		/// <returns>
		/// The state value.
		/// </returns>
		/// <remarks>To retrieve state value to get to the target value use it's property <see cref="Damper.Value"/>.
		/// Note that first time call to this method will be <c>inherited</c> from last state.
		/// </remarks>
		public float Integrate()
		{
			// A null useFixedUpdate reads Time.time, the same as false.
			float time = (useFixedUpdate ?? false) ? Time.fixedTime : Time.time;
			return Integrate(null, time);
		}

		/// <summary>
		/// To be called in the Update.
		/// </summary>
		/// <param name="force">Force to get to the target value. If is null the force parameter is ignored,
		/// persistent force is used.</param>
		/// <param name="time">Current time getting the final value to the target valued.</param>
		/// <returns>
		/// The state value.
		/// </returns>
		/// <remarks>
		/// To retrieve state value to get to the target value use it's property <see cref="Damper.Value" />.
		/// Note that first time call to this method will be <c>inherited</c> from last state.
		/// </remarks>
		public float Integrate(float? force, float time)
		{
			// Using external force callback if defined
			if (ExternalForce != null)
			{
				try
				{
					// An explicit force wins over the callback. If the callback throws, force
					// stays as given, which may be null.
					force = force ?? ExternalForce();
				}
				catch { }
			}

			// Using last valid if not given
			if (usePersistentForce ?? false)
			{
				// A null force keeps the previous target.
				Force = force ?? Force;
			}
			else
			{
				// ForceNext is used once: it fills in only a missing force and is then cleared.
				if (ForceNext != null)
				{
					force = force ?? ForceNext;
					ForceNext = null;
				}

				// Without persistence, a call with no force leaves Force null, and the step pulls
				// toward zero.
				Force = force;
			}

			// First run, no integration
			if (IntegrationTime == null)
			{
				// First call: Value jumps to Force (0 if null) with zero derivatives and no
				// integration.
				return Reset(time, Force, Force, null, null);
			}

			// Integration skips
			if (time <= IntegrationTime)
			{
				// Repeated calls at the same time, or with earlier times, return the state
				// unchanged, so several callers per frame advance it only once.
				return Value;
			}

			// Divide the time scale avoiding zero division and saving integration calls
			int steps = 1;
			try
			{
				// This rounds the elapsed time to the nearest multiple of TimeStepMin, with at
				// least one step. Example: 0.3 s elapsed with a 0.128 s step gives (0.3 + 0.064) /
				// 0.128 ≈ 2.84, so 2 steps.
				steps = Mathf.Clamp((int)(((time - IntegrationTime.Value) + 0.5f * TimeStepMin) / TimeStepMin), 1, _maxSteps);
			}
			catch { }

			// Too much time passed is handled as first time
			if (steps >= _maxSteps)
			{
				// An elapsed time of 4.5 × TimeStepMin or more (≈0.58 s at decayTime 0.4) snaps to
				// the target instead of integrating.
				return Reset(time, Force, Force, null, null);
			}

			// Do the integration normally
			try
			{
				// Value and Derivative1 advance with the previous Derivative2. The new
				// acceleration uses the pre-step Value and Derivative1, so this order must be
				// kept.
				float deltaTime = (time - IntegrationTime.Value) / steps;
				for (int i = 0; i < steps; i++)
				{
					var v1 = Value + (Derivative1 * deltaTime) + (0.5f * Derivative2 * deltaTime * deltaTime);
					var d1 = Derivative1 + (Derivative2 * deltaTime);
					var om = Omega0 * Omega0;

					// Spring term toward Force plus a damping term of 2·ζ·ω0 on velocity. A null
					// Force pulls toward 0.
					Derivative2 = om * ((Force ?? 0) - Value) - 2f * Omega0 * Zeta * Derivative1;
					Derivative1 = d1;
					Value = v1;
				}
			}
			catch { }

			// This is set even if the loop threw, so the failed interval is not retried.
			IntegrationTime = time;

			return Value;
		}

		/// <summary>
		/// Reset state data to no integration.
		/// </summary>
		/// <returns>Current value.</returns>
		public float Reset()
		{
			// With a null time, the next Integrate is treated as a first run.
			return Reset(null, null, null, null, null);
		}
		
		/// <summary>
		/// Reset the damper, avoiding any further integration.
		/// </summary>
		/// <param name="time">Time used for integration. If null it will start drawing towards force in the next frame. Better do nothing.</param>
		/// <param name="force">Target value. If set to null the next value is used as force overriding this settings.</param>
		/// <param name="value">Value. If null is to start from the 0.</param>
		/// <param name="derivative1">First time derivative. If null becomes no slope.</param>
		/// <param name="derivative2">Second derivative. If null the other values will be invalid.</param>
		/// <returns>The state value.</returns>
		public float Reset(float? time, float? force, float? value, float? derivative1, float? derivative2)
		{
			IntegrationTime = time;
			Force = force;
			Value = value ?? 0f;
			Derivative1 = derivative1 ?? 0f;
			Derivative2 = derivative2 ?? 0f;

			return Value;
		}

		#endregion

		#region Public static functions

		/// <summary>
		/// Ease-in and Ease-out range limiting function.
		/// </summary>
		/// <param name="currentValue">The value to be worked. It is a reference to be limited on both ends softly.</param>
		/// <param name="delta">Amount to increase or decrease.</param>
		/// <param name="valueMin">Absolute limit at the start.</param>
		/// <param name="cutOffMin">Range with soft limit from the starting limit.</param>
		/// <param name="valueMax">Absolute end limit.</param>
		/// <param name="cutOffMax">Range with soft limit ending at the limit.</param>
		/// <returns>Factor to multiply external input values as mouse X Y.</returns>
		/// <remarks>Closer to limits the result value will decrease and absolute limits won't be passed.</remarks>
		public static float EaseInOut(ref float currentValue, float delta, float? valueMin, float? cutOffMin, float? valueMax, float? cutOffMax)
		{
			float factor = 1f;
			// The factor is sampled at the midpoint of the move, not at the current value.
			float newValue = currentValue + (delta * 0.5f);
			// Limit value when too close to limits
			if (valueMin != null)
			{
				// A cutoff that is null or not positive disables easing at that end; only the hard
				// clamp below applies.
				if (cutOffMin != null && (cutOffMin ?? 0) > 0 && newValue < valueMin.Value + cutOffMin.Value)
				{
					// Example: min 0, cutoff 10, current 2, delta 2. The midpoint is 3, so t = 0.3
					// and SmoothStep gives 0.216, and the value becomes 2.432.
					factor *= newValue <= valueMin.Value ? 0f : Mathf.SmoothStep(0f, 1f, (newValue - valueMin.Value) / cutOffMin.Value);
				}
			}

			if (valueMax != null)
			{
				if (cutOffMax != null && (cutOffMax ?? 0) > 0 && newValue > valueMax.Value - cutOffMax.Value)
				{
					// When both soft zones overlap, the two factors multiply.
					factor *= newValue >= valueMax.Value ? 0f : Mathf.SmoothStep(0f, 1f, (valueMax.Value - newValue) / cutOffMax.Value);
				}
			}

			// The hard clamps below still apply after easing, so the result never leaves
			// [valueMin, valueMax].
			currentValue += delta * factor;

			// Avoid passing limits
			if (valueMin != null)
			{
				if (valueMin != null && currentValue < valueMin)
				{
					currentValue = valueMin.Value;
				}
			}

			if (valueMax != null)
			{
				if (valueMax != null && currentValue > valueMax)
				{
					currentValue = valueMax.Value;
				}
			}

			// Callers can scale other inputs by this same factor.
			return factor;
		}

		/// <summary>
		/// Ease-in and Ease-out range limiting function along specified axis.
		/// </summary>
		/// <param name="currentValue">The value to be worked. It is a reference to be limited on both ends softly.</param>
		/// <param name="axis">Axis to limit the current value.</param>
		/// <param name="delta">Amount to increase or decrease.</param>
		/// <param name="valueMin">Absolute limit at the start.</param>
		/// <param name="cutOffMin">Range with soft limit from the starting limit.</param>
		/// <param name="valueMax">Absolute end limit.</param>
		/// <param name="cutOffMax">Range with soft limit ending at the limit.</param>
		/// <returns>Factor to multiply external input values as mouse X Y.</returns>
		/// <remarks>Closer to limits the resut value will decrease and absolute limits won't be passed.</remarks>
		public static float EaseInOut(ref Vector3 currentValue, Vector3 axis, float delta, float? valueMin, float? cutOffMin, float? valueMax, float? cutOffMax)
		{
			// Only the component along the axis is limited. With a non-unit axis, both the
			// projected value and the applied change scale by its length.
			float dotV = Vector3.Dot(axis, currentValue);
			var dotV1 = dotV;
			// Calculate rotation again after contraining it
			float factor = EaseInOut(ref dotV1, delta, valueMin, cutOffMin, valueMax, cutOffMax);
			currentValue += (dotV1 - dotV) * axis;

			return factor;
		}

		/// <summary>
		/// Damp a value towards a target.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Gradually changes a value towards a desired goal over time.	The value is smoothed by some spring-damper
		/// like function, which will never overshoot.
		/// </para>
		/// <para>
		/// The function can be used to smooth any kind of value, positions, colors, scalars. The most common usage
		/// is to smooth a follow camera.
		/// </para>
		/// </remarks>
		/// <param name="current">The current position.</param>
		/// <param name="target">The position we are trying to reach.</param>
		/// <param name="currentVelocity">The current velocity.</param>
		/// <param name="smoothTime">Approximately the time it will take to reach the target. A smaller value will reach the target faster.</param>
		/// <param name="maxSpeed">Allows you to clamp the maximum speed.</param>
		/// <param name="deltaTime">The time since the last call to this function.</param>
		public static float UnitySmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			// The floor keeps omega finite.
			smoothTime = Mathf.Max(0.0001F, smoothTime);
			float omega = 2F / smoothTime;
			float omegaDelta = omega * deltaTime;
			// This polynomial approximates exp(-omegaDelta), giving the per-call decay of the
			// critically damped step.
			float decay = 1F / (1F + omegaDelta + 0.48F * omegaDelta * omegaDelta + 0.235F * omegaDelta * omegaDelta * omegaDelta);
			float originalTarget = target;
			float change = current - target;
			float maxChange = maxSpeed * smoothTime;
			// Limiting the distance caps the implied speed at maxSpeed.
			change = Mathf.Clamp(change, -maxChange, maxChange);
			target = current - change;
			float velocityStep = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * velocityStep) * decay;
			float output = target + (change + velocityStep) * decay;
			// If the step crosses the target, it lands on the target and the velocity drops to
			// zero.
			if ((originalTarget - current > 0f) == (output > originalTarget))
			{
				output = originalTarget;
				currentVelocity = (output - originalTarget) / deltaTime;
			}
			return output;
		}
		
		#endregion
	}
}
