using System;
using System.IO;
using System.Collections.Generic;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Alerts;
using Draverio.UDVs.Files;
using Draverio.UDVs.Histories;
using Draverio.UDVs.Modules;
using Draverio.UDVs.Objects;
using Xunit;

namespace Draverio.Tests.UDVs
{
    /// <summary>
    /// UDVValue&lt;T&gt;.Parse itself makes every value kind, some of which hold WPF types, so the
    /// parse is checked by the build; these tests build the expressions Parse makes.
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

        [Fact]
        public void TypedTextNamesTheValueType()
        {
            Assert.Equal("(Int16)-3", UDVValue.ToStringWithTypeUnknown(new UDVValue<short>() { Value = -3 }));
            Assert.Equal("(Boolean)True", UDVValue.ToStringWithTypeUnknown(new UDVValue<bool>() { Value = true }));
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

    public class UDVAlertTests
    {
        [Fact]
        public void WordItemAlertsOnceWhenItsValuesBecomeEqual()
        {
            var alert = new UDVBitAlert();
            var getter = new UDVValue<ushort>() { Value = 5 };
            var item = new UDVBitAlertWordItem() { UDVGetter = getter, UDVCompare = new UDVValue<ushort>() { Value = 5 } };
            var raised = new List<IUDVAlertItemBase>();
            alert.Alerted += (s, e) => raised.Add(e.Item);

            // As the runtime's clock does: every item that reports an alert is raised.
            if (item.Alert()) alert.InvokeAlert(item);
            Assert.Equal(new[] { item }, raised);
            Assert.False(item.Alert());          // still equal: no second alert
            getter.Value = 6;
            Assert.False(item.Alert());
            getter.Value = 5;
            Assert.True(item.Alert());           // equal again: alerts again
            item.AlertReset();
            Assert.True(item.Alert());           // a reset re-arms while the condition holds
        }
    }

    public class UDVHistoryTests
    {
        private static UDVHistory HistoryOfOneItem(out UDVHistoryItem item)
        {
            var history = new UDVHistory() { SampleMaxinum = 2 };
            item = new UDVHistoryItem(history) { Name = "温度", Getter = new UDVValue<int>() { Value = 255 } };
            history.Add(item);
            return history;
        }

        [Fact]
        public void RecordShowsEachItemScaledInItsRadix()
        {
            var history = HistoryOfOneItem(out var item);
            var rows = new List<IDictionary<IUDVHistoryItem, string>>();
            history.Record += (s, e) => rows.Add(e.Datas);

            item.ShowType = new UDVHistoryItemShowType(Enum_UDVHistoryItemShowType.IntBase16);
            item.TotalPoints = 4;
            history.InvokeRecord();
            item.ShowType = new UDVHistoryItemShowType(Enum_UDVHistoryItemShowType.IntBase10);
            item.IsScaled = true;
            item.Profit = 0.5;
            item.Offset = -100;
            item.DecimalPoints = 1;
            history.InvokeRecord();

            Assert.Equal("00FF", rows[0][item]);
            Assert.Equal("27.5", rows[1][item]);
            Assert.Same(item, history.Name2Items["温度"]);
        }

        [Fact]
        public void FullHistoryStopsOrNoticesAsItsFullHandlesSay()
        {
            var history = HistoryOfOneItem(out _);
            int records = 0;
            history.Record += (s, e) => records++;
            var stop = Assert.Single(history.FullHandleList, _h => _h is UDVStopSample);
            var notice = (UDVNotice)Assert.Single(history.FullHandleList, _h => _h is UDVNotice);
            var signal = new UDVValue<bool>();
            notice.Signal = signal;
            notice.FullPercentage = 50;
            history.FullHandles.Add(stop);
            history.FullHandles.Add(notice);

            history.InvokeRecord();
            Assert.True(signal.Value);            // 1 of 2 is 50 %
            history.InvokeRecord();
            history.InvokeRecord();               // full: stopped
            Assert.Equal(2, records);

            history.InvokeRecordReset();
            history.InvokeRecord();
            Assert.Equal(3, records);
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
}
