/*
 * Wraps an object's Animator so its current state can be scrubbed by hand. Construction freezes
 * the animator and records the state's length and a start and end window. SetTime then jumps the
 * state to a chosen time in seconds. Layer, state hash and normalized time are all read live from
 * the animator through currentLayer.
 */
using System.Collections.Generic;
using UnityEngine;
using Pridarix;

namespace Pridarix.Animators
{
	public class AnimatorControllerSimple
	{
		#region attributes
		protected AnimatorControllerSimple()
		{
			// Stays false if construction returns early or throws, and SetTime then only filters
			// values without moving the animator.
			Initialized = false;
		}
		#endregion

		public AnimatorControllerSimple(GameObject obj, float? timeStart, float? timeEnd) : this()
		{
			try
			{
				if (obj == null)
				{
					return;
				}
				
				gameObject = obj;
				animator = obj.GetComponent<Animator>();
				
				if(animator == null)
				{
					return;
				}
				
				if(layerCount == 0)
				{
					return;
				}
				
				// A speed of zero freezes playback, so the state moves only through SetTime.
				animator.speed = 0;
				animator.Play(nameHash, currentLayer);
				// Update(0) applies the Play call at once, so stateInfo reports the new state.
				animator.Update(0);
				
				var info = stateInfo;
				
				// The 0.001 floor keeps the later divisions by the length from dividing by zero.
				animationLength = Mathf.Max(info.length, 0.001f);
				this.timeStart = Mathf.Max(0.0f, (timeStart.HasValue ? timeStart.Value : 0.0f));
				this.timeEnd = Mathf.Min((timeEnd.HasValue ? timeEnd.Value : animationLength), animationLength);
				
				// Reversed bounds are swapped: with length 1.5, start 2 and no end, end becomes
				// 1.5 and the pair turns into 1.5 and 2.
				if(this.timeEnd < this.timeStart)
				{
					float temp = this.timeStart;
					this.timeStart = this.timeEnd;
					this.timeEnd = temp;
				}
				
				if(info.normalizedTime != this.timeStart / animationLength)
				{
					animator.Play(nameHash, currentLayer, this.timeStart / animationLength);
					animator.Update(0);
					info = stateInfo;
				}

				isLoop = info.loop;
				// Converts normalized time back to seconds.
				lastTime = currentTime * animationLength;
				
				Initialized = true;

				Debug.Log(Utility.FormatString("AnimatorControllerSimple: obj={0} anim={1} layers={2} length={3} start={4} end={5}", 
					gameObject.name,
					animator.name,
					layerCount, 
					animationLength,
					this.timeStart,
					this.timeEnd));
			}
			catch
			{
			}
		}

		public bool Initialized
		{
			get;
			protected set;
		}
		
		public float timeStart
		{
			get;
			set;
		}
		
		public float timeEnd
		{
			get;
			set;
		}
		
		public float animationLength
		{
			get;
			protected set;
		}
		
		public GameObject gameObject
		{
			get;
			protected set;
		}
		
		public Animator animator
		{
			get;
			protected set;
		}
		
		public int layerCount
		{
			get
			{
				return animator.layerCount;
			}
		}
		
		public int nameHash
		{
			get
			{
				return stateInfo.nameHash;
			}
		}

		public bool isLoop
		{
			get;
			protected set;
		}
		
		public AnimatorStateInfo stateInfo
		{
			get
			{
				return animator.GetCurrentAnimatorStateInfo(currentLayer);
			}
		}
		
		public AnimatorClipInfo[] animationInfo
		{
			get
			{
				return animator.GetCurrentAnimatorClipInfo(currentLayer);
			}
		}
		
		public int currentLayer
		{
			get
			{
				return _currentLayer;
			}
			set
			{
				// Keeps the layer between 0 and the last layer index.
				_currentLayer = Mathf.Clamp(value, 0, Mathf.Max(layerCount - 1, 0));
			}
		}
		
		public float lastTime
		{
			get;
			protected set;
		}
		
		public float currentTime
		{
			get
			{
				return stateInfo.normalizedTime;
			}
		}
		
		public static AnimatorControllerSimple Factory(GameObject obj)
		{
			return Factory(obj, null, null);
		}
		
		public static AnimatorControllerSimple Factory(GameObject obj, float? timeStart, float? timeEnd)
		{
			return new AnimatorControllerSimple(obj, timeStart, timeEnd);
		}
		
		public void SetLoop(bool loop)
		{
			isLoop = loop;
		}
		
		public float SetTime(float time)
		{
			return SetTime(time, null);
		}
		
		/// <summary>
		/// Returns the previous lastTime. For non-looping animations clamp defaults to true, which
		/// keeps the time within timeStart and timeEnd.
		/// </summary>
		public float SetTime(float time, bool? clamp)
		{
			float oldValue = lastTime;
			
			if(time == lastTime)
			{
				return oldValue;
			}		
			
			float value = time;
			
			if(clamp.GetValueOrDefault(!isLoop))
			{
				value = Mathf.Clamp(time, timeStart, timeEnd);
			}
			
			// Only negative values are wrapped: with length 2, -3 % 2 is -1, and adding 2 gives 1.
			if(isLoop && value < 0)
			{
				value %= animationLength;
				
				if(value < 0)
				{
					value += animationLength;
				}
			}
			
			if(value == lastTime)
			{
				return oldValue;
			}
			
			if(animator != null && Initialized)
			{
				try
				{
					animator.Play(nameHash, currentLayer, value / animationLength);
				}
				catch
				{
				}
				
				// lastTime changes only when the animator is ready, and it changes even if Play
				// throws.
				lastTime = value;
			}		
		
			return oldValue;
		}
		
		public int _currentLayer;
	}
}
