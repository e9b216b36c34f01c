/*
 * Cuts a string to length characters plus "...", so "abcdef".FrontOf(3) gives "abc..."; null or
 * short strings return unchanged.
 */
using UnityEngine;
using UniLinq;

public static class StringExtension{
	public static string FrontOf(this string self, int length){
		if (self == null) {
			return self;
		}

		if(self.Length <= length){
			return self;
		}

		return string.Format("{0}...", self.Substring (0, length));
	}
}
