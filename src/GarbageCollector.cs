/*
 * Forces a full garbage collection once every frameFreq frames.
 */
using UnityEngine;

public class GarbageCollector : MonoBehaviour
{
	public int frameFreq = 120;

	void Update()
	{
		if (Time.frameCount % frameFreq == 0)
		{
			System.GC.Collect();
		}
	}
}
