/*
 * Hands out banner labels from a shared counter: A to Z first, then A1–Z1, A2–Z2 and so on, e.g.
 * the 27th call gives A1.
 */
using UnityEngine;

public class BannerIDSupplier
{
	private static char[] IDs = {'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z'};
	
	private static int counter = -1;
	private static int idNum = 0;
	
	public static string getNextID()
	{
		counter++;
		if(counter < IDs.Length)
		{
			return "" + IDs[counter];
		}
		else
		{
			int index = counter % IDs.Length;
			if(index == 0)
			{
				idNum ++;
			}
			return IDs[index] + "" + idNum;
		}
	}
	public static void reset()
	{
		counter = -1;
		idNum = 0;
	}
}
