namespace Draverio.GL
{
	// # public types
	public enum LineType
	{
		/// <summary>
		/// Bounded at both ends.
		/// </summary>
		Segment,
		/// <summary>
		/// Bounded at one end.
		/// </summary>
		Ray,
		/// <summary>
		/// Unbounded in both directions.
		/// </summary>
		Line,
	}

}
