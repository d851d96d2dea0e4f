// A plain stand-in for the Unity engine, which does not run here: an animator with one state on
// each layer, all playing one clip whose length and loop flag are set by the caller.

using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int nameHash { get; internal set; }
		public float length { get; internal set; }
		public float normalizedTime { get; internal set; }
		public bool loop { get; internal set; }
	}

	public struct AnimatorClipInfo
	{
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, float> normalizedTimes = new Dictionary<int, float>();

		public float speed { get; set; } = 1f;
		public int layerCount { get; set; } = 1;
		/// <summary>The clip's length in seconds.</summary>
		public float length { get; set; } = 1f;
		public bool loop { get; set; }

		/// <summary>Sets the layer's normalized time; without one, the state goes on from where it is.</summary>
		public void Play(int stateNameHash, int layer, float normalizedTime = float.NegativeInfinity)
		{
			if (!float.IsNegativeInfinity(normalizedTime))
			{
				normalizedTimes[layer] = normalizedTime;
			}
		}

		public void Update(float deltaTime)
		{
			for (int layer = 0; layer < layerCount; layer++)
			{
				normalizedTimes[layer] = GetCurrentAnimatorStateInfo(layer).normalizedTime + deltaTime * speed / length;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float normalizedTime;
			normalizedTimes.TryGetValue(layerIndex, out normalizedTime);
			return new AnimatorStateInfo { length = length, normalizedTime = normalizedTime, loop = loop };
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			return new AnimatorClipInfo[1];
		}
	}
}
