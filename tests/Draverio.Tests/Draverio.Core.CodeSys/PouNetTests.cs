using Draverio.Common.Programs.CodeSys;
using Draverio.Core.CodeSys;
using Xunit;

namespace Draverio.Tests.CodeSys
{
    /// <summary>
    /// The FROM/TO levels of a network built by the CoDeSys V3 project import: the element that
    /// holds a jump's TO is written from its FROM, so it stands one level deeper.
    /// </summary>
    public class PouNetTests
    {
        [Fact]
        public void AnElementHoldingTheToOfAnotherElementsFromGoesOneLevelDeeperWithAllItsObjects()
        {
            var net = new PouNet(null, null);
            var start = new PouSequ(Enum_PouObj.From);
            var from = new PouFrom();
            start.Insert(0, from);
            var join = new PouSequ(Enum_PouObj.Sequ);
            var to = new PouTo();
            join.Insert(0, to);
            from.To = to;
            to.From = from;
            var plain = new PouSequ(Enum_PouObj.Sequ);
            net.Objs.Add(start);
            net.Objs.Add(join);
            net.Objs.Add(plain);

            net.ManageFromToLevel();

            Assert.Equal(0, start.FromToLevel);
            Assert.Equal(0, from.FromToLevel);
            Assert.Equal(1, join.FromToLevel);
            Assert.Equal(1, to.FromToLevel);
            Assert.Equal(0, plain.FromToLevel);
            Assert.True(net.HasRouteToLockStack());
        }
    }
}
