using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// Times a step of the game's loading: Start begins the clock, End logs the time since Start
/// under the step's name.
/// </summary>
public static class MCheckProcess
{
	static Stopwatch m_stopwatch = new Stopwatch();

	public static void Start(string name)
	{
		m_stopwatch.Reset();
		m_stopwatch.Start();
	}

	public static void End(string name)
	{
		m_stopwatch.Stop();
		Debug.Log(string.Format("[MCheckProcess] {0} : {1}ms", name, m_stopwatch.ElapsedMilliseconds));
	}
}
