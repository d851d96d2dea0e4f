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
	/// <see cref="Damper.useFixedUpdate"/>.
	/// </remarks>
	public class DamperV : Damper
	{
		#region Constructors

		/// <summary>
		/// Api constructor.
		/// </summary>
		protected DamperV()
		{
			// The base constructor already reset the float state. This resets the Vector3 members,
			// which hide the base ones and are stored separately.
			Reset();
		}

		/// <summary>
		/// One parameter constructor.
		/// </summary>
		/// <param name="decayTime">To quick damp in 2 seconds set time to 1 as it's the half.</param>
		/// <remarks>Typically used for a single vector state.</remarks>
		public DamperV(float decayTime) : this(decayTime, null, null, null, null)
		{
		}

		/// <summary>
		/// Two parameters constructor.
		/// </summary>
		/// <param name="decayTime">To quick damp in 2 sec set to 1. Normal setting would be about 0.4.</param>
		/// <param name="externalForce">Callback with no parameters returning the value to be used instead of force if is null.</param>
		/// <remarks>Like using <see cref="DamperV(float)"/> but with the ability to pass a lambda to get the external force.</remarks>
		public DamperV(float decayTime, Func<Vector3> externalForce) : this(decayTime, null, null, null, externalForce)
		{
		}

		/// <summary>
		/// Full constructor.
		/// </summary>
		/// <param name="decayTime">To quick damp in 2 sec set to 1. Normal setting would be about 0.4.</param>
		/// <param name="dampingRatio">1.0 is no bounce, 0.7 is good overshoot, less is more wobbly.</param>
		/// <param name="decayFraction">0.1f to decay in one sucessfull integration to 10% of initial.</param>
		/// <param name="usePersistentForce">Use values from previous steps if missing, otherwise use zero.</param>
		/// <param name="externalForce">Callback with no parameters returning the value to be used instead of force if is null.</param>
		/// <remarks>There are other constructors for easier usage. You can assign parameters after some constructors.</remarks>
		public DamperV(float decayTime, float? dampingRatio, float? decayFraction, bool? usePersistentForce, Func<Vector3> externalForce)
			: this()
		{
			// The decay parameters and TimeStepMin are shared with the base class. Only the state
			// and the callback are Vector3.
			InitParams(decayTime, dampingRatio, decayFraction, usePersistentForce);
			// This sets the hiding Vector3 callback. The base float ExternalForce stays null.
			ExternalForce = externalForce;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the access to the input value.
		/// </summary>
		public Vector3 Value { get; set; }
		/// <summary>
		/// Gets or sets the access to the input first time derivative.
		/// </summary>
		public Vector3 Derivative1 { get; set; }
		/// <summary>
		/// Gets or sets the access to the input second time derivative.
		/// </summary>
		public Vector3 Derivative2 { get; set; }
		/// <summary>
		/// Gets or sets the target value for integration. The force driving the output to the target value.
		/// </summary>
		public Vector3? Force { get; set; }

		/// <summary>
		/// Gets or sets the external force.
		/// </summary>
		/// <remarks>Callback with no parameters. If set and not null, it gets polled in the integration.</remarks>
		public new Func<Vector3> ExternalForce { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// To be called in the Update.
		/// </summary>
		/// <returns>
		/// The value state.
		/// </returns>
		/// <remarks>To retrieve state value to get to the target value use it's property <see cref="Value"/>.
		/// Note that first time call to this method will be <c>inherited</c> from last state.
		/// </remarks>
		public Vector3 Integrate()
		{
			// This is not an override. Calls through a Damper reference run the float Integrate on
			// the hidden base state.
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
		/// The value state.
		/// </returns>
		/// <remarks>
		/// To retrieve state value to get to the target value use its property <see cref="Value"/>.
		/// Note that first time call to this method will be <c>inherited</c> from last state.
		/// </remarks>
		public Vector3 Integrate(Vector3? force, float time)
		{
			// Using external force callback if defined
			if (ExternalForce != null)
			{
				try
				{
					// An explicit force wins over the callback. If the callback throws, force
					// stays as given.
					force = force ?? ExternalForce();
				}
				catch { }
			}

			// Using last valid if not given
			if (usePersistentForce ?? false)
			{
				// Unlike Damper, this path never reads or clears ForceNext.
				Force = force ?? Force;
			}
			else
			{
				Force = force;
			}

			// First run, no integration
			if (IntegrationTime == null)
			{
				// First call: Value jumps to Force, or zero if it is null, and no integration
				// happens.
				return Reset(time, Force, Force, null, null);
			}

			// Integration skips
			if (time <= IntegrationTime.Value)
			{
				return Value;
			}

			// Divide the time scale avoiding zero division and saving integration calls
			int steps = 1;
			try
			{
				// Same step rounding as Damper. The count is clamped to 1.._maxSteps using the
				// shared TimeStepMin.
				steps = Mathf.Clamp((int)(((time - IntegrationTime.Value) + 0.5f * TimeStepMin) / TimeStepMin), 1, _maxSteps);
			}
			catch { }

			// Too much time passed is handled as first time
			if (steps >= _maxSteps)
			{
				// An elapsed time of 4.5 steps or more snaps to the target.
				return Reset(time, Force, Force, null, null);
			}

			// Do the integration normally
			try
			{
				// Position and velocity advance with the previous acceleration before it is
				// recomputed, so the statement order matters.
				float deltaTime = (time - IntegrationTime.Value) / steps;
				for (int i = 0; i < steps; i++)
				{
					var v1 = Value + (Derivative1 * deltaTime) + (0.5f * Derivative2 * deltaTime * deltaTime);
					var d1 = Derivative1 + (Derivative2 * deltaTime);
					var om = Omega0 * Omega0;

					Derivative2 = om * ((Force ?? Vector3.zero) - Value) - 2f * Omega0 * Zeta * Derivative1;
					Derivative1 = d1;
					Value = v1;
				}
			}
			catch { }

			// This is set even if the loop threw.
			IntegrationTime = time;

			return Value;
		}

		/// <summary>
		/// Reset state data to no integration.
		/// </summary>
		/// <returns>Current value.</returns>
		public new Vector3 Reset()
		{
			// The null time makes the next Integrate a first run.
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
		/// <returns>Current value.</returns>
		public Vector3 Reset(float? time, Vector3? force, Vector3? value, Vector3? derivative1, Vector3? derivative2)
		{
			IntegrationTime = time;
			Force = force;
			Value = value ?? Vector3.zero;
			Derivative1 = derivative1 ?? Vector3.zero;
			Derivative2 = derivative2 ?? Vector3.zero;

			return Value;
		}

		#endregion
	}
}
