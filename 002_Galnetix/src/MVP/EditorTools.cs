using System;
using System.Reflection;
using UnityEngine;

namespace MVP
{
	/// <summary>
	/// Drawing helpers of the developer panels, on the immediate-mode GUILayout: an object's
	/// public fields and properties, a separator, and integer fields and pop-ups.
	/// </summary>
	public static class EditorTools
	{
		/// <summary>
		/// The label, then one line per public instance field and readable property of the target:
		/// its name and its value as text; a reactive value shows what it holds.
		/// </summary>
		public static void DrawFieldOnGUI(string label, object target)
		{
			GUILayout.Label(label);
			if (target == null)
			{
				GUILayout.Label("  (null)");
				return;
			}

			var type = target.GetType();
			foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				GUILayout.Label("  " + field.Name + " : " + _toText(field.GetValue(target)));
			}
			foreach (var prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!prop.CanRead || prop.GetIndexParameters().Length > 0)
					continue;
				object value;
				try
				{
					value = prop.GetValue(target, null);
				}
				catch (Exception ex)
				{
					value = ex.GetType().Name;
				}
				GUILayout.Label("  " + prop.Name + " : " + _toText(value));
			}
		}

		static string _toText(object value)
		{
			return value == null ? "(null)" : value.ToString();
		}

		public static void DrawSeparator()
		{
			GUILayout.Label("----------------------------------------------------");
		}

		/// <summary>
		/// A labelled text field for an integer; text that is not a number keeps the value.
		/// </summary>
		public static int IntField(string label, int value)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label(label);
			var text = GUILayout.TextField(value.ToString());
			GUILayout.EndHorizontal();

			int result;
			return int.TryParse(text, out result) ? result : value;
		}

		/// <summary>
		/// A labelled choice among the displayed options; returns the value paired with the chosen
		/// option, or the selected value when nothing valid is chosen.
		/// </summary>
		public static int IntPopup(string label, int selectedValue, string[] displayedOptions, int[] optionValues)
		{
			GUILayout.Label(label);
			if (displayedOptions == null || optionValues == null)
				return selectedValue;

			var selected = Array.IndexOf(optionValues, selectedValue);
			var chosen = GUILayout.SelectionGrid(selected, displayedOptions, Mathf.Max(1, Mathf.Min(4, displayedOptions.Length)));
			return (0 <= chosen && chosen < optionValues.Length) ? optionValues[chosen] : selectedValue;
		}
	}
}
