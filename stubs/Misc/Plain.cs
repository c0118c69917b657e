// Stand-in for small plugins: BetterStreamingAssets, PermissionGranter, and the unused namespaces TapticPlugin and SimpleJSON.
using UnityEngine;

public static class BetterStreamingAssets
{
	public static void Initialize() { }
}

public enum PermissionCategory { Storage }

namespace PermissionGranter
{
	public static class Agent
	{
		public static void Request(PermissionCategory category) { Debug.Log("[PermissionGranter] Request " + category); }
	}
}

namespace TapticPlugin { internal static class _ { } }
namespace SimpleJSON { internal static class _ { } }
