/*
 * Measures elapsed game time since a reset point and records named timestamps. Reset stores
 * baselines from both Unity clocks and clears the marks. Mark and MarkFixed each append an elapsed
 * value to one shared list, so entries from the two clocks mix.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pridarix
{
    public class TimerManager
	{
		public TimerManager ()
		{
            // Without this, TimeMarks would be null and Mark would throw.
            this.Reset();
		}

		public float TimeStart { get; set; }
		public float TimeStartFixed { get; set; }
		/// <summary>
		/// Kept in insertion order; duplicate names are allowed.
		/// </summary>
		public List<KeyValuePair<string,float>> TimeMarks { get; protected set; }

        public void Reset()
        {
            this.TimeMarks = new List<KeyValuePair<string,float>>();
            this.TimeStartFixed = Time.fixedTime;
            this.TimeStart = Time.time;
        }

        /// <summary>
        /// For example, a reset at Time.time 2.0 read at 5.5 gives 3.5.
        /// </summary>
        public float TimeElapsed { get { return Time.time - this.TimeStart; } }
		public float TimeElapsedFixed { get { return Time.fixedTime - this.TimeStartFixed; } }

		public float Mark(string markName)
		{
            float time = this.TimeElapsed;
            this.TimeMarks.Add(new KeyValuePair<string, float>(markName, time));
			return time;
		}

		public float MarkFixed(string markName)
		{
            float time = this.TimeElapsedFixed;
            this.TimeMarks.Add(new KeyValuePair<string, float>(markName, time));
            return time;
		}
	}
}
