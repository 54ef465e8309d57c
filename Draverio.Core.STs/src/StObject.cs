/*
 * Base node of the parsed ST tree. It holds the source text span and a data context, raises
 * PropertyChanged when either is set, and drives recursive checks. ForEach is the hook subclasses
 * override to visit their children; here it visits none, so a plain StObject is a leaf. Each check
 * visits the children before the node itself and then hands the node to the optional extra checker
 * along with a short-lived StTools.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Draverio.Common.Programs.STs;

namespace Draverio.Core.STs
{

	/// <summary>構文解析的に与えられたオブジェクト</summary>
	public class StObject : IStObject, INotifyPropertyChanged
	{

		protected IStCore core;
		protected int textindex;
		protected int textlength;
		protected object datacontext;

		public StObject(IStCore _core)
		{
			core = _core;
		}

		public IStCore Core
		{
			get
			{
				return core;
			}
		}

		public int TextIndex
		{
			get
			{
				return textindex;
			}
			set
			{
				_SetTextIndex(value);
			}
		}

		public int TextLength
		{
			get
			{
				return textlength;
			}
			set
			{
				_SetTextLength(value);
			}
		}

		public object DataContext
		{
			get
			{
				return datacontext;
			}
			set
			{
				_SetDataContext(value);
			}
		}

		protected void _SetTextIndex(int value)
		{
			textindex = value;
			IvProp(nameof(TextIndex));
		}

		protected void _SetTextLength(int value)
		{
			textlength = value;
			IvProp(nameof(TextLength));
		}

		protected void _SetDataContext(object value)
		{
			datacontext = value;
			IvProp(nameof(DataContext));
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void IvProp(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

		public virtual void ForEach(Action<IStObject> action)
		{
		}

		/// <summary>
		/// Children are checked first, and then the extra checker sees this node. A new StTools is
		/// made for each node and disposed right after the call.
		/// </summary>
		public virtual void SyntaxCheck(IList<IStError> errors, IStExtraChecker extrachecker)
		{
			ForEach(child =>
			{
				child.SyntaxCheck(errors, extrachecker);
			});
			using (var tools = new StTools(core))
			{
				extrachecker?.SyntaxCheck(errors, this, tools);
			}
		}

		/// <summary>
		/// This node stays on ancestors only while its children are checked. It is removed before
		/// the extra checker runs, so the list seen for this node holds its ancestors but not the
		/// node itself, and the caller gets the list back unchanged.
		/// </summary>
		public virtual void GrammerCheck(IList<IStError> errors, IStExtraChecker extrachecker, IList<IStObject> ancestors)
		{
			ancestors.Add(this);
			ForEach(child =>
			{
				child.GrammerCheck(errors, extrachecker, ancestors);
			});
			ancestors.RemoveAt(ancestors.Count - 1);
			using (var tools = new StTools(core))
			{
				extrachecker?.GrammerCheck(errors, this, ancestors, tools);
			}
		}

		/// <summary>
		/// A null obj reports nothing. A disallowed statement adds InvalidUsingExpression covering
		/// obj's text span.
		/// </summary>
		public virtual void IndependentStatementCheck(IList<IStError> errors, IStObject obj)
		{
			if (obj == null)
			{
				return;
			}
			if (CanAsIndependentStatement(obj))
			{
				return;
			}
			errors.Add(new StError(core, Enum_StError.InvalidUsingExpression)
			{
				Place = Enum_StErrorPlace.CompileTime,
				Index = obj.TextIndex,
				Length = obj.TextLength,
			});
		}

		/// <summary>
		/// Control statements and non-expression objects are allowed, while a bare name or constant
		/// is not. Other expressions pass only when their operator is Assign or Call, so an
		/// assignment passes but an addition fails.
		/// </summary>
		protected virtual bool CanAsIndependentStatement(IStObject obj)
		{
			if (obj is IStControl)
			{
				return true;
			}
			if (obj is IStExpr expr)
			{
				if (expr is IStName)
				{
					return false;
				}
				if (expr is IStConst)
				{
					return false;
				}
				if (expr.Oper?.E == Enum_StOper.Assign)
				{
					return true;
				}
				if (expr.Oper?.E == Enum_StOper.Call)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Place stays at the constructor's CompileTime and the message comes from the resource
		/// lookup. The overload below replaces the message with the given text.
		/// </summary>
		public void ReportError(IList<IStError> errors, Enum_StError enumerror)
		{
			errors.Add(new StError(core, enumerror)
			{
				Index = TextIndex,
				Length = TextLength,
			});
		}

		public void ReportError(IList<IStError> errors, Enum_StError enumerror, string message)
		{
			errors.Add(new StError(core, enumerror)
			{
				Index = TextIndex,
				Length = TextLength,
				Message = message,
			});
		}

	}

}
