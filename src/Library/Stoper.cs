namespace Temperature.Library
{
	using System.Diagnostics;

	/// <summary>
	/// Measures the time since it was made or last restarted.
	/// </summary>
	public class Stoper
	{
		readonly Stopwatch watch = Stopwatch.StartNew();

		/// <summary>
		/// Milliseconds elapsed since the stopwatch was made or last restarted.
		/// </summary>
		public long Minelo
		{
			get { return watch.ElapsedMilliseconds; }
		}

		public void Restart()
		{
			watch.Restart();
		}
	}
}
