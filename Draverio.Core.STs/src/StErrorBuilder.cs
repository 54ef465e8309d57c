/*
 * Builds compile-time StError objects placed on a syntax object's text span, with the caller's
 * message replacing the text looked up from resources.
 */
using System;
using Draverio.Common.Programs.STs;

namespace Draverio.Core.STs
{

	public class StErrorBuilder : IStErrorBuilder, IDisposable
	{

		private IStCore core;

		public StErrorBuilder(IStCore _core)
		{
			core = _core;
		}

		public void Dispose()
		{
			// After Dispose, any error created gets a null Parent.
			core = null;
		}

		public IStCore Core
		{
			get
			{
				return core;
			}
		}

		public IStError CreateError(IStObject obj, Enum_StError e, string message) => new StError(core, e)
		{
			Place = Enum_StErrorPlace.CompileTime,
			Message = message,
			Index = obj.TextIndex,
			Length = obj.TextLength,
		};

	}

}
