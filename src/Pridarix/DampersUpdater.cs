// UTF-8, CRLF, StyleCop

using System.Linq;
using UnityEngine;

namespace Pridarix
{
	public class DampersUpdater : MonoBehaviour
	{
		void Start()
		{
		}

		void Update()
		{
			var time = StatusManager.EngineTimer.TimeElapsed;
			// A null useFixedUpdate matches neither this filter nor the FixedUpdate one, so such
			// dampers are integrated by neither loop.
			foreach (var record in DampersManager.Dampers.Where(r => r.Value != null && r.Value.useFixedUpdate == false))
			{
				record.Value.Integrate(null, time);
			}
		}
		
		void FixedUpdate()
		{
			// The fixed-step elapsed time is read here for dampers flagged true.
			var time = StatusManager.EngineTimer.TimeElapsedFixed;
			foreach (var record in DampersManager.Dampers.Where(r => r.Value != null && r.Value.useFixedUpdate == true))
			{
				record.Value.Integrate(null, time);
			}
		}
	}
}
