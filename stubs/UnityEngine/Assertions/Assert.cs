// Stand-in for the Unity engine (UnityEngine.Assertions): a failed assertion is logged as an error, as Unity does by default.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static bool raiseExceptions { get; set; }
		public static void IsFalse(bool condition, string message) { if (condition) Fail("Value was True", message); }
		static void Fail(string what, string message)
		{
			string text = "Assertion failed. " + what + "\n" + message;
			if (raiseExceptions) throw new System.Exception(text);
			Debug.LogError(text);
		}
	}
}
