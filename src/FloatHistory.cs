/*
 * Keeps a sliding window of up to count recent floats, recomputing min, max and average over the
 * whole window on each Add. Clear empties the window and sets all three to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloatHistory {
	public float average;
	public float min;
	public float max;
	public int count = 10;
	public List<float> history = new List<float>();
	
	public FloatHistory(int c) {
		count = c;
	}

	public void Clear() {
		history.Clear();
		average = min = max = 0;
	}

	public bool isFull {
		get {
			return count == history.Count;
		}
	}
	
	public void Add(float a) {
		// Drops the oldest entries until there is room, so a full window of 20 loses one before
		// the new value goes in.
		while(history.Count >= count) {
			history.RemoveAt(0);
		}
		
		history.Add(a);
		
		min = Mathf.Infinity;
		max = Mathf.NegativeInfinity;
		average = 0;
		
		foreach(float h in history) {
			min = Mathf.Min(min, h);
			max = Mathf.Max(max, h);
			average += h;
		}
		
		average /= history.Count;
		
	}
}
