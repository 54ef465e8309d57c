/*
 * Declares address ranges that start at a value info, span a count, test whether they contain an
 * info, and sort against other ranges.
 */
using System;


namespace Draverio.Common.Programs.Values
{
	public interface IValRange : IComparable<IValRange>
	{

		IValInfo Start
		{
			get;
		}

		int Count
		{
			get;
		}

		bool Contains(IValInfo vi);
	}


	/// <summary>
	/// Adds a raw byte buffer, Data, which ReadData fills from another range.
	/// </summary>
	public interface IValRangeWithData : IValRange, IComparable<IValRange>
	{

		byte[] Data
		{
			get;
		}


		void ReadData(IValRange that);
	}
}
