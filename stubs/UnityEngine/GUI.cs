// Stand-in for UnityEngine (immediate-mode GUI): GUI.matrix and GUILayout controls; labels are recorded for the host, buttons answer the host's PressGui.
namespace UnityEngine
{
	public static class GUI
	{
		public static Matrix4x4 matrix { get; set; }
	}

	public static class GUILayout
	{
		public static void Label(string text) { EngineHost.GuiLabels.Add(text); }

		public static bool Toggle(bool value, string text)
		{
			EngineHost.GuiLabels.Add(text);
			return Pressed(text) ? !value : value;
		}

		public static bool Button(string text)
		{
			EngineHost.GuiLabels.Add(text);
			return Pressed(text);
		}

		/// <summary>True once for the label the host pressed before this OnGUI pass.</summary>
		static bool Pressed(string text)
		{
			if (Engine.guiPress == null || Engine.guiPress != text) return false;
			Engine.guiPress = null;
			return true;
		}
	}
}
