using System;
using System.IO;
using System.Collections.Generic;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.UDVs.Modules;
using Draverio.UDVs.Objects;
using Draverio.UDVs.Robots;
using Xunit;

namespace Draverio.Tests.UDVs
{
    /// <summary>
    /// UDVValue&lt;T&gt;.Parse itself makes every value kind, some of which hold WPF types, and a
    /// register value's ladder value reads App, so the parse is checked by the build; these tests
    /// build the expressions Parse makes.
    /// </summary>
    public class UDVExpressionTests
    {
        private static UDVExpression<T> Of<T>(UDVOperator op, params T[] operands)
        {
            var exp = new UDVExpression<T>() { Operator = op };
            foreach (T v in operands) exp.Operands.Add(new UDVValue<T>() { Value = v });
            return exp;
        }

        [Fact]
        public void ExpressionComputesAndIsWrittenAsTheTextParseReads()
        {
            var exp = Of(UDVOperator.Sub, 7, 2);
            Assert.Equal(5, exp.Value);
            Assert.Equal("[7]-[2]", exp.ToString());
            Assert.Equal(Of(UDVOperator.Sub, 7, 2), exp);
            Assert.NotEqual(Of(UDVOperator.Add, 7, 2), exp);
        }

        [Fact]
        public void NotFollowsItsOperand()
        {
            var not = Of(UDVOperator.Not, false);
            var changed = new List<string>();
            not.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            Assert.True(not.Value);
            Assert.Equal("![False]", not.ToString());
            ((UDVValue<bool>)not[0]).Value = true;
            Assert.False(not.Value);
            Assert.Contains("Value", changed);
        }

        [Fact]
        public void IntegerBitsDivisionByZeroAndRegisterWidth()
        {
            Assert.Equal(0x0F & 0x3C, Of(UDVOperator.And, 0x0F, 0x3C).Value);
            Assert.Equal(0, Of(UDVOperator.Div, 8, 0).Value);
            // A short keeps the low 16 bits of the result, as the register would.
            Assert.Equal(unchecked((short)40000), Of(UDVOperator.Add, (short)20000, (short)20000).Value);
            Assert.Equal(2.5f, Of(UDVOperator.Div, 5f, 2f).Value);
        }
    }

    public class UDVFileStoredTests
    {
        [Fact]
        public void MostFrequentValueIsWhatAnOmittedPropertyStandsFor()
        {
            var fs = new UDVFileStored();
            fs.PropCountUp("ZHeight", 2);
            fs.PropCountUp("ZHeight", 1);
            fs.PropCountUp("ZHeight", 1);
            fs.PropCountUp("Name", (string)null);
            Assert.Equal(1, fs.PropMostlyOften<int>("ZHeight"));
            Assert.Null(fs.PropMostlyOften<string>("Name"));
            // A property never counted falls back to the type's default.
            Assert.False(fs.PropMostlyOften<bool>("CanScroll"));

            // Ties go to the value counted first.
            fs.PropCountUp("ZHeight", 2);
            Assert.Equal(2, fs.PropMostlyOften<int>("ZHeight"));
        }
    }

    public class UDVModuleTests
    {
        [Fact]
        public void DllWithoutPluginCreatorIsRefused()
        {
            // The robot plug-ins (001, 002, 043) build their robots from WPF's Media3D, which
            // cannot load here, so only a DLL of the solution without a creator is loaded.
            string dll = Path.GetFullPath(typeof(Draverio.Extensions.Interfaces.IExtension).Assembly.Location);
            var err = Assert.Throws<Exception>(() => UDVModule.Load(dll));
            Assert.EndsWith("Cannot found plugin creator.", err.Message);
        }
    }

    /// <summary>
    /// A robot axis reads its converter with RobotValueExpr.Parse (RobotAxis.ParseConverter), turns
    /// inputs into outputs with GetValue and its output range back into inputs with GetValueBack.
    /// </summary>
    public class RobotValueExprTests
    {
        [Fact]
        public void SubtractionAndNegationComputeAndInvert()
        {
            var sub = RobotValueExpr.Parse("y=10-x");
            Assert.Equal(7, sub.GetValue(3));
            Assert.Equal(3, sub.GetValueBack(7));
            Assert.Equal(3, RobotValueExpr.Parse("y=-(2*x)").GetValueBack(-6));
        }

        [Fact]
        public void OperatorsOfOnePriorityGroupLeftToRight()
        {
            Assert.Equal(11, RobotValueExpr.Parse("y=x-2+3").GetValue(10));
        }
    }
}
