namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// The attribute that C# 9 module initializers need; net48 does not hold it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	sealed class ModuleInitializerAttribute : Attribute { }
}

namespace NosePrints.Tests
{
	static class TimerStart
	{
		/// <summary>
		/// As the test exe exits, the xunit runner starts a Task.Delay on a pool thread. Under Mono,
		/// a timer first started while the runtime shuts down sometimes aborts the process, which
		/// spoils the output that dotnet test reads. Starting the timers once at load avoids that.
		/// </summary>
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			System.Threading.Tasks.Task.Delay(1).Wait();
		}
	}
}
