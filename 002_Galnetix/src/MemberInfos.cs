/*
 * Caches reflected members per type and binding flags as a map from name to one member, and uses
 * that map to read the values of attributed fields and properties. The map lists properties, then
 * fields, then methods, and drops certain property names on MonoBehaviour types. It keeps the
 * first member for each name, so a name held by both a property and a method resolves to the
 * property, and an overloaded method resolves to one of its overloads. The name-based Lookup and
 * its typed wrappers read from that map.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UniLinq;

public static class MemberInfos
{
	/// <summary>
	/// Property names left out of the member map of MonoBehaviour-derived types.
	/// </summary>
	static readonly HashSet<string> MONO_BEHAVIOUR_DEPRECATES = new HashSet<string>()
	{
		"rigidbody", "rigidbody2D",
		"camera",
		"light",
		"animation",
		"audio",
		"collider", "collider2D",
		"constantForce",
		"guiElement", "guiText", "guiTexture",
		"hingeJoint",
		"networkView",
		"particleEmitter", "particleSystem",
		"renderer"
	};

	/// <summary>
	/// Layered as type, then flags, then name to member; a null map stored for a flags value means
	/// no members were found, and later calls return it without reflecting again.
	/// </summary>
	static Dictionary<Type, Dictionary<BindingFlags, Dictionary<string, MemberInfo>>> s_cachedMember = 
		new Dictionary<Type, Dictionary<BindingFlags, Dictionary<string, MemberInfo>>>();

	public struct AttributedMemberInfo<TMember, TAttribute>
	{
		public MemberInfo MemberInfo { get; set; }
		public TMember MemberValue { get; set; }
		public IEnumerable<TAttribute> Attributes { get; set; }
	}

	/// <summary>
	/// Candidates always come from public instance members, whatever flags is; flags only selects
	/// the attribute lookup that fills Attributes. A member stays when its declared type equals
	/// TMember exactly and the attribute lookup for its name is non-empty, and values are read from
	/// target only as the result is enumerated.
	/// </summary>
	public static IEnumerable<AttributedMemberInfo<TMember, TAttribute>> LookupAttributedMembers<TMember, TAttribute>(object target, BindingFlags flags)
		where TAttribute : Attribute
	{
		var targetType = target.GetType();
		var memberType = typeof(TMember);
		return Lookup(targetType, BindingFlags.Public | BindingFlags.Instance)
			.Where(member => {
				return (member.Value is PropertyInfo && ((member.Value as PropertyInfo).PropertyType == memberType))
					|| (member.Value is FieldInfo && ((member.Value as FieldInfo).FieldType == memberType));
			}).Where(member => {
				var attrs = Attributes<TAttribute>.Lookup(targetType, BindingFlags.Public | BindingFlags.Instance, member.Key).Value;
				return !(member.Value is MethodInfo) && attrs != null && attrs.Length > 0;
			}).Select(member => {
				if(member.Value is PropertyInfo)
				{
					var propInfo = member.Value as PropertyInfo;
					var value = (TMember)(propInfo.GetValue(target, null));
					return new AttributedMemberInfo<TMember, TAttribute>(){
						MemberInfo = member.Value,
						MemberValue = value,
						Attributes = Attributes<TAttribute>.Lookup(targetType, flags).Where(memberInfo => {
							return memberInfo.Key.Name == member.Value.Name;
						}).SelectMany(attr => attr.Value)
					};
				}else if(member.Value is FieldInfo)
				{
					return new AttributedMemberInfo<TMember, TAttribute>(){
						MemberInfo = member.Value,
						MemberValue = (TMember)(member.Value as FieldInfo).GetValue(target),
						Attributes = Attributes<TAttribute>.Lookup(targetType, flags).Where(memberInfo => {
							return memberInfo.Key.Name == member.Value.Name;
						}).SelectMany(attr => attr.Value)
					};
				}
				return new AttributedMemberInfo<TMember, TAttribute>(){MemberInfo = member.Value};
			});
	}

	public static Dictionary<string, MemberInfo> Lookup(Type type, BindingFlags flags)
	{
		Dictionary<BindingFlags, Dictionary<string, MemberInfo>> byFlags;
		Dictionary<string, MemberInfo> result;

		if (!s_cachedMember.TryGetValue(type, out byFlags))
		{
			byFlags = new Dictionary<BindingFlags, Dictionary<string, MemberInfo>>();
			s_cachedMember[type] = byFlags;
		}

		if (!byFlags.TryGetValue(flags, out result))
		{
			IEnumerable<MemberInfo> members = null;
			// True for MonoBehaviour itself and for any type deriving from it.
			if (!typeof(MonoBehaviour).IsAssignableFrom(type))
			{
				members = type.GetProperties(flags).Cast<MemberInfo>()
								 .Concat(type.GetFields(flags).Cast<MemberInfo>())
								 .Concat(type.GetMethods(flags).Cast<MemberInfo>());
			}
			else
			{	
				members = type.GetProperties(flags).Where(prop => !MONO_BEHAVIOUR_DEPRECATES.Contains(prop.Name)).Cast<MemberInfo>()
								 .Concat(type.GetFields(flags).Cast<MemberInfo>())
								 .Concat(type.GetMethods(flags).Cast<MemberInfo>());
			}

			if (members.Any())
			{
				// For members [property Foo, field bar, method Foo], the names reduce to Foo and
				// bar, and Foo maps to the property because it comes first; each name rescans the
				// whole member list.
				return byFlags[flags] = members.Select(member => member.Name)
											   .Distinct()
											   .Select(memberName => new { Name = memberName, Members = members.Where(member => member.Name == memberName) })
											   .Where(member => member.Members.Any())
											   .ToDictionary(member => member.Name, member => member.Members.First());
			}
			else
			{
				return byFlags[flags] = null;
			}
		}
		else
		{
			return result;
		}
	}

	public static MemberInfo Lookup(Type type, BindingFlags flags, string member_name)
	{
		var members = Lookup(type, flags);
		if (members == null)
		{
			return null;
		}

		MemberInfo member = null;
		// An unknown name returns null, because member keeps its initial value.
		if (members.TryGetValue(member_name, out member))
		{
			return member;
		}
		else
		{
			return member;
		}
	}

	/// <summary>
	/// The as-cast yields null when the name belongs to another kind of member, for example a
	/// property name passed here.
	/// </summary>
	public static FieldInfo LookupField(Type type, BindingFlags flags, string member_name)
	{
		return Lookup(type, flags, member_name) as FieldInfo;
	}

	public static PropertyInfo LookupProperty(Type type, BindingFlags flags, string member_name)
	{
		return Lookup(type, flags, member_name) as PropertyInfo;
	}

	public static MethodInfo LookupMethod(Type type, BindingFlags flags, string member_name)
	{
		return Lookup(type, flags, member_name) as MethodInfo;
	}
}
