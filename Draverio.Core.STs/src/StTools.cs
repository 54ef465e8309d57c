/*
 * Bundles a type builder and an error builder that share one core. Dispose disposes both builders
 * and clears every field, so all three properties return null afterwards.
 */
using System;
using Draverio.Common.Programs.STs;
using Draverio.Core.STs.Expressions;

namespace Draverio.Core.STs
{

	public class StTools : IStTools, IDisposable
	{

		private IStCore core;
		private StTypeBuilder typebuilder;
		private StErrorBuilder errorbuilder;

		public StTools(IStCore _core)
		{
			core = _core;
			typebuilder = new StTypeBuilder(core);
			errorbuilder = new StErrorBuilder(core);
		}

		public void Dispose()
		{
			typebuilder?.Dispose();
			errorbuilder?.Dispose();
			typebuilder = null;
			errorbuilder = null;
			core = null;
		}

		public IStCore Core
		{
			get
			{
				return core;
			}
		}

		public IStTypeBuilder TypeBuilder
		{
			get
			{
				return typebuilder;
			}
		}

		public IStErrorBuilder ErrorBuilder
		{
			get
			{
				return errorbuilder;
			}
		}

	}

}
