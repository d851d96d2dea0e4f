// UTF-8, CRLF, StyleCop

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pridarix
{
	/// <summary>Class to save repetitive implementation of damping control variables.</summary>
	public static class DampersManager
	{
		/// <summary>
		/// Runs once, before Dampers is first used; the dictionary has to be created before
		/// registration, because RegisterKeyboardControls adds into it.
		/// </summary>
		static DampersManager()
		{
			Dampers = new Dictionary<string, Damper>();
			RegisterKeyboardControls();
		}

		/// <summary>
		/// Gets the dampers in use, referenced by unique name.
		/// </summary>
		public static Dictionary<string, Damper> Dampers { get; private set; }

		private static void RegisterKeyboardControls()
		{
			// Each entry uses the two-argument constructor, so damping ratio 1, decay fraction 0.1
			// and a null usePersistentForce, which reads as false, so the input callback is polled
			// as the target on each Integrate call. A repeated key makes Add throw inside the
			// static constructor.
			Dampers.Add(
				"roll", new Damper(0.4f, () => { return Input.GetAxisRaw("Horizontal"); }));
			Dampers.Add(
				"roll1", new Damper(0.3f, () => { return Input.GetAxisRaw("Horizontal"); }));
			Dampers.Add(
				"forward", new Damper(0.5f, () => { return Mathf.Clamp(Input.GetAxisRaw("Vertical"), 0f, 1f); }));
			Dampers.Add(
				"brake", new Damper(0.99f, () => { return -Mathf.Clamp(Input.GetAxisRaw("Vertical"), -1f, 0f); }));
			Dampers.Add(
				"charge", new Damper(1.1f, () => { return Input.GetButton("Fire1") || Input.GetButton("Fire2") ? 1f : 0f; }));
			Dampers.Add(
				"charge1", new Damper(1.1f, () => { return Input.GetKey(KeyCode.Space) ? 1f : 0f; }));
			Dampers.Add(
				"spinH", new Damper(0.99f, () => { return Input.GetAxisRaw("Horizontal"); }));
			Dampers.Add(
				"spinV", new Damper(0.99f, () => { return Input.GetAxisRaw("Vertical"); }));
			Dampers.Add(
				"debugQW", new Damper(0.5f, () => { return Input.GetKey(KeyCode.Q) ? 1f : 0f; }));
			Dampers.Add(
				"debugE", new Damper(0.5f, () => { return Input.GetKey(KeyCode.E) ? 1f : 0f; }));
			Dampers.Add(
				"debugX", new Damper(0.5f, () => { return Input.GetKey(KeyCode.X) ? 1f : 0f; }));
		}

		public static void Reset()
		{
			Reset(null);
		}
		
		public static void Reset(IEnumerable<string> keys)
		{
			var dampers = Dampers.Where(r => r.Value != null);
			if (keys != null)
			{
				// Only entries whose name appears in keys are kept; names with no damper are
				// ignored.
				dampers = dampers.Join(keys, r => r.Key, k => k, (r, k) => r);
			}

			foreach (var record in dampers)
			{
				// Clearing IntegrationTime makes the next Integrate set Value straight to the
				// current target.
				record.Value.Reset();
			}
		}
	}
}
