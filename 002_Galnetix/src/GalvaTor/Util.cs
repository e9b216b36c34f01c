using System;
using System.Diagnostics;
using UnityEngine;
using ixtaro;
using Galnetix;
using MVP;
using Debug = UnityEngine.Debug;
using Random = System.Random;

namespace GalvaTor
{
	/// <summary>
	/// Shared helpers: RectTransform layout, colours, sprites from Resources, arrays that grow in
	/// place, random numbers (one free, one seeded so every player of a match draws the same), and
	/// the match chosen in the ladder match settings.
	/// </summary>
	public class Util
	{
		private static Util _Instance;
		public static Util m_Instance
		{
			get
			{
				if (_Instance == null)
				{
					_Instance = new Util();
				}
				return _Instance;
			}
		}

		/// <summary>
		/// Makes sure the folder exists.
		/// </summary>
		public static void setDir(string path)
		{
			System.IO.Directory.CreateDirectory(path);
		}

		#region RectTransform

		public void Set_RectTransform_Default_Center(RectTransform rt)
		{
			rt.anchorMin = new Vector2(0.5f, 0.5f);
			rt.anchorMax = new Vector2(0.5f, 0.5f);
			rt.pivot = new Vector2(0.5f, 0.5f);
		}

		public void Set_RectTransform_Default_Stretch(RectTransform rt)
		{
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
			rt.pivot = new Vector2(0.5f, 0.5f);
		}

		/// <summary>
		/// Insets from the parent's edges, for a stretched rect.
		/// </summary>
		public void Set_RectTransform_Rect(RectTransform rt, float left, float top, float right, float bottom)
		{
			rt.offsetMin = new Vector2(left, bottom);
			rt.offsetMax = new Vector2(-right, -top);
		}

		public void Set_RectTransform_Anchors(RectTransform rt, float min_x, float min_y, float max_x, float max_y)
		{
			rt.anchorMin = new Vector2(min_x, min_y);
			rt.anchorMax = new Vector2(max_x, max_y);
		}

		public void Set_RectTransform_Pivot(RectTransform rt, float x, float y)
		{
			rt.pivot = new Vector2(x, y);
		}

		public void Set_RectTransform_Postion1(RectTransform rt, float x, float y, float z = 0f)
		{
			rt.anchoredPosition3D = new Vector3(x, y, z);
		}

		/// <summary>
		/// Direct sets the anchored position as given. Otherwise the position is measured from the
		/// parent's edges that edge names (Left, Right, Top, Bottom, which combine), inward, and
		/// from the centre on an axis that no edge names.
		/// </summary>
		public void Set_RectTransform_Position(RectTransform rt, Define.Edge edge, Vector2 position)
		{
			if (edge == Define.Edge.Direct)
			{
				rt.anchoredPosition = position;
				return;
			}

			RectTransform parent = rt.parent as RectTransform;
			Vector2 half = parent != null ? new Vector2(parent.rect.width * 0.5f, parent.rect.height * 0.5f) : Vector2.zero;
			Vector2 result = position;

			if ((edge & Define.Edge.Left) != 0) result.x = -half.x + position.x;
			else if ((edge & Define.Edge.Right) != 0) result.x = half.x - position.x;

			if ((edge & Define.Edge.Top) != 0) result.y = half.y - position.y;
			else if ((edge & Define.Edge.Bottom) != 0) result.y = -half.y + position.y;

			rt.anchoredPosition = result;
		}

		public void Set_RectTransform_Size(RectTransform rt, float width, float height)
		{
			rt.sizeDelta = new Vector2(width, height);
		}

		public void Set_RectTransform_Size(RectTransform rt, Vector2 size)
		{
			rt.sizeDelta = size;
		}

		public void Set_RectTransform_Scale(RectTransform rt, float x, float y)
		{
			rt.localScale = new Vector3(x, y, 1f);
		}

		public void Set_RectTransform_Scale(RectTransform rt, Vector3 scale)
		{
			rt.localScale = scale;
		}

		/// <summary>
		/// In whole units, the fraction dropped.
		/// </summary>
		public int Get_RectTransform_Width(RectTransform rt)
		{
			return (int)rt.rect.width;
		}

		public int Get_RectTransform_Height(RectTransform rt)
		{
			return (int)rt.rect.height;
		}

		#endregion

		#region Color

		public Color Set_Alpha(Color color, float alpha)
		{
			color.a = alpha;
			return color;
		}

		/// <summary>
		/// "RRGGBBAA" or "RRGGBB", with or without a leading '#'; "#F8BB13FF" gives (248, 187, 19,
		/// 255). Text that is not hex gives white.
		/// </summary>
		public Color32 HexColor2RGBA(string hex)
		{
			hex = (hex ?? string.Empty).TrimStart('#');
			uint value;
			if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out value))
			{
				return new Color32(255, 255, 255, 255);
			}
			if (hex.Length == 6)
			{
				value = (value << 8) | 0xFF;
			}
			return new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
		}

		/// <summary>
		/// "#RRGGBBAA", the form rich text takes in a color tag.
		/// </summary>
		public string RGBA2HexColor(Color32 color)
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.r, color.g, color.b, color.a);
		}

		#endregion

		#region Sprite

		public Sprite Get_Sprite(string path)
		{
			return Resources.Load<Sprite>(path);
		}

		/// <summary>
		/// The icon called name in the folder kind under "Icon/", e.g. ("Quest", "2") gives
		/// "Icon/Quest/2".
		/// </summary>
		public Sprite Get_Sprite_Icon(string kind, string name)
		{
			return Get_Sprite(string.Format("Icon/{0}/{1}", kind, name));
		}

		public Sprite Get_Sprite_Icon_Item(string name)
		{
			return Get_Sprite_Icon("Item", name);
		}

		#endregion

		#region Array

		public void Array_Add<T>(ref T[] array, T item)
		{
			Array_Insert(ref array, item, array == null ? 0 : array.Length);
		}

		public void Array_Insert<T>(ref T[] array, T item, int index)
		{
			Array_Inserts(ref array, new T[] { item }, index);
		}

		public void Array_Inserts<T>(ref T[] array, T[] items, int index)
		{
			if (array == null) array = new T[0];
			T[] result = new T[array.Length + items.Length];
			Array.Copy(array, 0, result, 0, index);
			Array.Copy(items, 0, result, index, items.Length);
			Array.Copy(array, index, result, index + items.Length, array.Length - index);
			array = result;
		}

		public bool Array_Contains<T>(T[] array, T item)
		{
			return array != null && Array.IndexOf(array, item) >= 0;
		}

		/// <summary>
		/// Replaces destination with a new array holding the first length items of source.
		/// </summary>
		public void Array_Copy<T>(ref T[] destination, T[] source, int length)
		{
			destination = new T[length];
			Array.Copy(source, destination, length);
		}

		public void Array_RemoveAt<T>(ref T[] array, int index)
		{
			array = Array_RemoveAt(array, index);
		}

		public T[] Array_RemoveAt<T>(T[] array, int index)
		{
			T[] result = new T[array.Length - 1];
			Array.Copy(array, 0, result, 0, index);
			Array.Copy(array, index + 1, result, index, array.Length - index - 1);
			return result;
		}

		public T[] Array_FindAll<T>(T[] array, Predicate<T> match)
		{
			return Array.FindAll(array, match);
		}

		/// <summary>
		/// The member of T with that name; an unknown name throws.
		/// </summary>
		public T String2Enum<T>(string name)
		{
			return (T)Enum.Parse(typeof(T), name);
		}

		#endregion

		#region Random

		private Random m_Random = new Random();
		private Random m_SeedRandom = new Random(0);

		public Random Get_Random()
		{
			return m_Random;
		}

		/// <summary>
		/// The random source of the map: with the same seed every player draws the same numbers.
		/// </summary>
		public Random Get_SeedRandom()
		{
			return m_SeedRandom;
		}

		public void Set_Seed(int seed)
		{
			m_SeedRandom = new Random(seed);
		}

		#endregion

		#region Profiling

		private Stopwatch m_Stopwatch = Stopwatch.StartNew();

		/// <summary>
		/// Milliseconds on the running clock; hand it to Profiling_Stopwatch_End.
		/// </summary>
		public int Profiling_Stopwatch_Start()
		{
			return (int)m_Stopwatch.ElapsedMilliseconds;
		}

		public void Profiling_Stopwatch_End(int start, string label)
		{
			Debug.Log(string.Format("[Profiling] {0} : {1}ms", label, (int)m_Stopwatch.ElapsedMilliseconds - start));
		}

		#endregion

		#region PresenterLadderMatchSetting

		/// <summary>
		/// The mode picked in the ladder match settings (Global.g_PresenterLadderMatchSetting_
		/// GameTypeIndex): 0 is the quick match, n the server's n-th available mode, -1 none.
		/// </summary>
		private SCMatchAvailableModes.AvailableMode Get_PresenterLadderMatchSetting_AvailableMode()
		{
			int index = Global.g_PresenterLadderMatchSetting_GameTypeIndex;
			SCMatchAvailableModes modes = Singleton<ModelManager>.Instance.PVPMatchSettingInformation.Value;
			if (index <= 0 || modes == null || index > modes.match_modes.Count)
			{
				return null;
			}
			return modes.match_modes[index - 1];
		}

		/// <summary>
		/// The quick match and no pick both play the plain ladder.
		/// </summary>
		public MatchMode Get_PresenterLadderMatchSetting_MatchMode()
		{
			SCMatchAvailableModes.AvailableMode mode = Get_PresenterLadderMatchSetting_AvailableMode();
			return mode != null ? mode.mode : MatchMode.MM_LADDER;
		}

		public Map_Mode Get_PresenterLadderMatchSetting_Mode()
		{
			switch (Get_PresenterLadderMatchSetting_MatchMode())
			{
				case MatchMode.MM_BETTING: return Map_Mode.User_Betting;
				case MatchMode.MM_CLOVER: return Map_Mode.User_Clover;
				case MatchMode.MM_REVIVAL: return Map_Mode.User_Revival;
				default: return Map_Mode.User;
			}
		}

		/// <summary>
		/// Every one for himself with two to four players, or two teams of two; the quick match is
		/// one against one.
		/// </summary>
		public MatchType Get_PresenterLadderMatchSetting_MatchType()
		{
			SCMatchAvailableModes.AvailableMode mode = Get_PresenterLadderMatchSetting_AvailableMode();
			if (mode == null)
			{
				return MatchType.MT_INDIVIDUAL_2;
			}
			if (!mode.is_ffa)
			{
				return mode.count == 4 ? MatchType.MT_TEAM_PAIR : MatchType.MT_TEAM_SOLO;
			}
			switch (mode.count)
			{
				case 3: return MatchType.MT_INDIVIDUAL_3;
				case 4: return MatchType.MT_INDIVIDUAL_4;
				default: return MatchType.MT_INDIVIDUAL_2;
			}
		}

		/// <summary>
		/// The first stage of the picked mode, or 0 when the master has none.
		/// </summary>
		public uint Get_PresenterLadderMatchSetting_StageID()
		{
			StageMaster[] stages = StageMasterController.Get(Singleton<ModelManager>.Instance.StagesMaster, Get_PresenterLadderMatchSetting_Mode());
			return stages != null && stages.Length > 0 ? (uint)stages[0].id : 0;
		}

		#endregion
	}
}
