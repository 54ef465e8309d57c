namespace Draverio.GL
{
	/// <summary>
	/// Resizable element storage addressed by index.
	/// </summary>
	public interface IGLData<T>
	{

		/// <summary>
		/// Setting Count resizes the storage.
		/// </summary>
		int Count { get; set; }

		/// <summary>
		/// Id is an element index within Count.
		/// </summary>
		T this[int id] { get; set; }

		/// <summary>
		/// Writes value into count elements beginning at start.
		/// </summary>
		void Fill(T value, int start, int count);

		/// <summary>
		/// Copies a range within this same instance.
		/// </summary>
		void CopySelf(int s0, int sn, int t0);

		/// <summary>
		/// Copies count elements from another instance, starting at start.
		/// </summary>
		void CopyFrom(IGLData<T> that, int start, int count);

		/// <summary>
		/// Copies count elements from another instance, starting at start, to herestart here.
		/// </summary>
		void CopyFrom(int herestart, IGLData<T> that, int start, int count);

	}
}
