/*
 * Builds a random display name from optional first-name and last-name lists.
 */
using MVP;
using System;

namespace Galnetix
{
	public class TencentNicknameCandidateMaster : Model
	{
		public string[] lastname;
		
		public string[] firstname;
		
		public string GetAnyNickname()
		{
			// A null list falls back to the built-in defaults, but an empty list is kept, which
			// makes the checks below throw.
			string[] last = lastname == null ? new string[]{"Anonymous"} : lastname;
			string[] first = firstname == null ? new string[]{"Guy", "Lady", "Boy", "Girl"} : firstname; 
			
			if(last.Length == 0)    
				throw new System.InvalidProgramException("lastname.Length == 0");
			if(first.Length == 0)
				throw new System.InvalidProgramException("firstname.Length == 0");
			
			// Range with int bounds excludes the upper bound, so the index runs from 0 to Length -
			// 1.
			string lastName = last[UnityEngine.Random.Range(0, last.Length)];
			string firstName = first[UnityEngine.Random.Range(0, first.Length)];
            // The localized template receives firstName as {0} and lastName as {1}.
            return string.Format(I18N.Get("NAME:{0}_{1}"), firstName, lastName);
		}
	}
}
