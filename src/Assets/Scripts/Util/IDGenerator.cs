/*
 * Hands out increasing IDs from one shared static counter.
 */
using UnityEngine;

public class IDGenerator {

	static long start = 1000;

	public static long getNext() {
		// Post-increment returns the old value: first call 1000, then 1001.
		return start++;
	}


}
