/*
 * Data row holding three material and count pairs, plus a type, a reward_id and need_lucci, with
 * no logic of its own.
 */
using MVP;
using UnityEngine;
using UniRx;

namespace Galnetix
{
	public class RecipeMaster : Model
	{
		public int recipe_no;
		
		public int type;
		
		public int reward_id;
		
		public int material1;
		
		public int count1;
		
		public int material2;
		
		public int count2;
		
		public int material3;
		
		public int count3;
		
		public int need_lucci;
	}
}
