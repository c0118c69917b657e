// Stand-in for UnityEngine (enums): KeyCode, LogType, RuntimePlatform, SystemLanguage with Unity's values.
namespace UnityEngine
{
	public enum KeyCode { Escape = 27, D = 100, L = 108 }

	public enum LogType { Error = 0, Warning = 2, Log = 3 }

	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage
	{
		Arabic = 1, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23,
		Portuguese = 28, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41
	}
}
