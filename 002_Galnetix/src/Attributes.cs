using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The attributes of type TAttribute on the members that MemberInfos lists for a type, inherited
/// attributes included.
/// </summary>
public static class Attributes<TAttribute> where TAttribute : Attribute
{
	static TAttribute[] _of(MemberInfo member)
	{
		return Array.ConvertAll(member.GetCustomAttributes(typeof(TAttribute), true), attr => (TAttribute)attr);
	}

	/// <summary>
	/// Every member under the flags with its attributes; a member without any has an empty array.
	/// </summary>
	public static Dictionary<MemberInfo, TAttribute[]> Lookup(Type type, BindingFlags flags)
	{
		var result = new Dictionary<MemberInfo, TAttribute[]>();
		var members = MemberInfos.Lookup(type, flags);
		if (members != null)
		{
			foreach (var member in members.Values)
			{
				result[member] = _of(member);
			}
		}
		return result;
	}

	/// <summary>
	/// The named member with its attributes; both are null when the type has no such member.
	/// </summary>
	public static KeyValuePair<MemberInfo, TAttribute[]> Lookup(Type type, BindingFlags flags, string memberName)
	{
		var member = MemberInfos.Lookup(type, flags, memberName);
		return new KeyValuePair<MemberInfo, TAttribute[]>(member, member == null ? null : _of(member));
	}

	/// <summary>
	/// The first attribute on the named member, or null.
	/// </summary>
	public static TAttribute LookupFirst(Type type, BindingFlags flags, string memberName)
	{
		var attrs = Lookup(type, flags, memberName).Value;
		return attrs != null && attrs.Length > 0 ? attrs[0] : null;
	}
}
