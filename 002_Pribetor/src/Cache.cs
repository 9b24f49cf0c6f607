/*
 * Caches reflection member lists under caller-chosen string keys.
 */
using System.Collections.Generic;
using System.Reflection;

public class Cache
{
    public static Dictionary<string, MemberInfo> MemberInfoCaches = new Dictionary<string, MemberInfo>();
    public static Dictionary<string, MemberInfo[]> MembersInfoCaches = new Dictionary<string, MemberInfo[]>();

    /// <summary>
    /// key:type.toString
    /// bindingAttr:BindingFlags
    /// </summary>
    public static MemberInfo[] GetMembersInfo(string key, object data, BindingFlags bindingAttr)
    {
        // A miss reflects afresh without storing the result, so callers must call SetMembersInfo
        // themselves to populate the cache.
        return MembersInfoCaches.ContainsKey(key) ? MembersInfoCaches[key] : data.GetType().GetMembers(bindingAttr);
    }

    public static void SetMembersInfo(string key, MemberInfo[] membersInfo)
    {
        MembersInfoCaches[key] = membersInfo;
    }
}
