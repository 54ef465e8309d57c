/*
 * Describes the kinds of work an LLM request can be asked to do. LLM_WhatCanIDo stores the kind as
 * an Enum_LLM_WhatCanIDo value and turns it into display text taken from the shared resources.
 * Each subclass fixes that kind in its constructor and carries the target the work applies to: a
 * ladder network, a function, or collections of faulty items. Callers fill those collections after
 * construction; the fields are readonly, but their contents can still change.
 */
using System;
using System.Collections.Generic;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.LLM.Gens;

namespace Draverio.LLM.Gens
{
    public class LLM_WhatCanIDo : ILLM_WhatCanIDo
    {
        /// <summary>
        /// The only constructor overwrites this default, and the private setter stops outside code
        /// from changing the kind afterwards.
        /// </summary>
        public Enum_LLM_WhatCanIDo E { get; private set; } = Enum_LLM_WhatCanIDo.AnswerText;
        public LLM_WhatCanIDo(Enum_LLM_WhatCanIDo _e)
        {
            E = _e;
        }
        /// <summary>
        /// Each named kind maps to its resource string. Any other value, such as an integer cast to
        /// the enum with no case here, returns the literal "Nothing to do".
        /// </summary>
        public override string ToString()
        {
            switch(E)
            {
                case Enum_LLM_WhatCanIDo.GenerateILProgram:
                    return Draverio.Common.Properties.Resources.LLM_GenerateILProgram;
                case Enum_LLM_WhatCanIDo.ModifyILProgram:
                    return Draverio.Common.Properties.Resources.LLM_ModifyILProgram;
                case Enum_LLM_WhatCanIDo.FixErrorInLadders:
                    return Draverio.Common.Properties.Resources.LLM_FixErrorInLadders;
                case Enum_LLM_WhatCanIDo.FixErrorInNetworks:
                    return Draverio.Common.Properties.Resources.LLM_FixErrorInNetworks;
                case Enum_LLM_WhatCanIDo.GenerateValueComments:
                    return Draverio.Common.Properties.Resources.LLM_GenerateValueComments;
                case Enum_LLM_WhatCanIDo.GenerateCProgram:
                    return Draverio.Common.Properties.Resources.LLM_GenerateCProgram;
                case Enum_LLM_WhatCanIDo.ModifyCProgram:
                    return Draverio.Common.Properties.Resources.LLM_ModifyCProgram;
                case Enum_LLM_WhatCanIDo.FixErrorInCPrograms:
                    return Draverio.Common.Properties.Resources.LLM_FixErrorInCPrograms;
                case Enum_LLM_WhatCanIDo.GenerateCComments:
                    return Draverio.Common.Properties.Resources.LLM_GenerateCComments;
                case Enum_LLM_WhatCanIDo.AnswerText:
                    return Draverio.Common.Properties.Resources.LLM_AnswerText;
                default:
                    return "Nothing to do";
            }
        }
    }
    public class LLM_GenerateILProgram : LLM_WhatCanIDo
    {
        /// <summary>
        /// The network is taken from the constructor argument, so passing null leaves Network null.
        /// The setter still allows it to be replaced later.
        /// </summary>
        public LLM_GenerateILProgram( ILadNet net ) : base( Enum_LLM_WhatCanIDo.GenerateILProgram)
        {
            Network = net;
        }
        public ILadNet Network { get; set; } = null;
    }
    public class LLM_ModifyILProgram : LLM_WhatCanIDo
    {
        public LLM_ModifyILProgram(ILadNet net) : base(Enum_LLM_WhatCanIDo.ModifyILProgram)
        {
            Network = net;
        }
        public ILadNet Network { get; set; } = null;
    }
    /// <summary>
    /// Abstract base for the two ladder-error fixes. It holds the values and units found in error,
    /// and the subclass constructor supplies the kind.
    /// </summary>
    public abstract class LLM_FixErrorInProgram : LLM_WhatCanIDo
    {
        /// <summary>
        /// Only the reference is readonly. Callers add and remove entries in the same list
        /// instance.
        /// </summary>
        public readonly List<ILadVal> ErrorValues = new List<ILadVal>();
        public readonly List<ILadUnit> ErrorUnits = new List<ILadUnit>();
        public LLM_FixErrorInProgram( Enum_LLM_WhatCanIDo e ) : base( e )
        {
        }
    }
    public class LLM_FixErrorInNetworks : LLM_FixErrorInProgram
    {
        /// <summary>
        /// Lists the networks to repair, alongside the error values and units inherited from the
        /// base.
        /// </summary>
        public readonly List<ILadNet> Networks = new List<ILadNet>();
        public LLM_FixErrorInNetworks() : base( Enum_LLM_WhatCanIDo.FixErrorInNetworks )
        {
        }
    }
    public class LLM_FixErrorInLadders : LLM_FixErrorInProgram
    {
        /// <summary>
        /// Lists whole ladders to repair, in place of the separate networks used by
        /// LLM_FixErrorInNetworks.
        /// </summary>
        public readonly List<ILad> Ladders = new List<ILad>();
        public LLM_FixErrorInLadders() : base( Enum_LLM_WhatCanIDo.FixErrorInLadders )
        {
        }
    }
    public class LLM_GenerateValueComments : LLM_WhatCanIDo
    {
        public LLM_GenerateValueComments( ILadNet net ) : base( Enum_LLM_WhatCanIDo.GenerateValueComments )
        {
            Network = net;
        }
        public ILadNet Network { get; set; } = null;
    }
    public class LLM_GenerateCProgram : LLM_WhatCanIDo
    {
        IFunc func = null;
        /// <summary>
        /// The constructor does not set func, so it stays null until a caller assigns Func.
        /// </summary>
        public LLM_GenerateCProgram() : base( Enum_LLM_WhatCanIDo.GenerateCProgram )
        {
        }
        public IFunc Func
        {
            get { return func; }
            set { func = value; }
        }
    }
    public class LLM_ModifyCProgram : LLM_WhatCanIDo
    {
        IFunc func = null;
        public LLM_ModifyCProgram() : base( Enum_LLM_WhatCanIDo.ModifyCProgram )
        {
        }
        public IFunc Func
        {
            get { return func; }
            set { func = value; }
        }
    }
    public class LLM_FixErrorInCPrograms : LLM_WhatCanIDo
    {
        /// <summary>
        /// Maps each function block to the error items reported for it. Errors returns this same
        /// dictionary, so entries added through it land here.
        /// </summary>
        readonly Dictionary<IFuncBlock, List<IErrorItem>> errors = new Dictionary<IFuncBlock, List<IErrorItem>>();
        public LLM_FixErrorInCPrograms() : base( Enum_LLM_WhatCanIDo.FixErrorInCPrograms )
        {
        }
        public IDictionary<IFuncBlock, List<IErrorItem>> Errors => errors;
    }
    public class LLM_GenerateCComments : LLM_WhatCanIDo
    {
        IFunc func = null;
        /// <summary>
        /// As with the other C kinds, Func stays null until it is set after construction.
        /// </summary>
        public LLM_GenerateCComments() : base( Enum_LLM_WhatCanIDo.GenerateCComments )
        {
        }
        public IFunc Func
        {
            get { return func; }
            set { func = value; }
        }
    }
}
