using Draverio.Common.Programs.CodeSys.STs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.CodeSys.STs.Logics
{
    //FOR _T:=1 TO 10 BY 2 DO / END_FOR;
    public class StFor : StObject, IStFor
    {
        //-------------------------
        // -構文解析用

        //@expr1
        // 構文解析の反復子
        private StObject iterator;

        //@expr2
        //FOR 直ぐ以下にある式
        //スタートからこの式すなわち終わりまで行く
        private StObject start;

        //@expr3
        //TO 直ぐ以下にある式
        //終わりで指定した値に到達する。toの次にある何か
        private StObject end;

        //@expr4
        //BY 直ぐ以下にある式
        //間隔、もし記述してないのならば直ぐ以下にあるデフォルトが設定される。
        private StObject step;

        //FORで行うプログラム
        private List<StObject> statements;

        // DOWNTO構文の場合 trueを返す
        private bool isdownto;




        /// <summary>
        /// Iterator, Start, End and Step start out null. ToCFinal emits nothing unless the first
        /// three are set.
        /// </summary>
        public StFor()
            : base()
        {
            this.statements = new List<StObject>();
        }



        /// <summary>
        /// 構文解析の反復子
        /// </summary>
        public StObject Iterator
        {
            set => this.iterator = value;
            get => this.iterator;
        }

        IStObject IStFor.Iterator { get => this.Iterator; set => this.Iterator = (StObject)value; }

        /// <summary>
        /// FOR ~ すぐ以下にある文
        /// </summary>
        public StObject Start
        {
            set => this.start = value;
            get => this.start;
        }

        IStObject IStFor.Start { get => this.Start; set => this.Start = (StObject)value; }

        /// <summary>
        /// TO ~ すぐ以下にある文
        /// </summary>
        public StObject End
        {
            set => this.end = value;
            get => this.end;
        }

        IStObject IStFor.End { get => this.End; set => this.End = (StObject)value; }

        /// <summary>
        /// BY ~ すぐ以下にある文
        /// </summary>
        public StObject Step
        {
            set => this.step = value;
            get => this.step;
        }

        IStObject IStFor.Step { get => this.Step; set => this.Step = (StObject)value; }

        /// <summary>
        /// FORで行うプログラム
        /// </summary>
        public IList<StObject> Statements => this.statements;

        /// <summary>
        /// DOWNTO構文の場合 trueを返す
        /// </summary>
        public bool IsDownTo
        {
            set => this.isdownto = value;
            get => this.isdownto;
        }

        /// <summary>
        /// <<反復実行する箇所>>の数
        /// </summary>
        public int Count => this.statements.Count();

        /// <summary>
        /// <<反復実行する箇所>>
        /// </summary>
        /// <param name="id">添え字</param>
        /// <returns>添え字が有効/IStObject 添え字が無効/NULL</returns>
        public IStObject this[int id] =>
            this.Test(id) ? this.statements[id] : null;

        private bool Test(int id)
        {
            return 0 <= id && id < this.Count;
        }

        public override void ForEach(Action<IStObject> action)
        {
            base.ForEach(action);

            // Null parts and a null action are skipped here, but the statement list still receives
            // the action as it is.
            if (this.iterator != null && action != null) action(this.iterator);
            if (this.start != null && action != null) action(this.start);
            if (this.end != null && action != null) action(this.end);
            if (this.step != null && action != null) action(this.step);

            this.statements.ForEach(action);
        }

        public override void ToCFinal(Compile.CsCCodeBuilder cb, bool inexpr)
        {
            // A missing iterator, start or end emits nothing at all, the body included.
            if (this.iterator == null) return;

            if (this.start == null) return;

            if (this.end == null) return;

            // for (iterator=start;iterator<=end;(iterator) += step)

            cb.Write("for (");

            this.iterator.ToCFinal(cb, inexpr: true);

            cb.Write("=");

            this.start.ToCFinal(cb, inexpr: true);

            cb.Write(";");

            this.iterator.ToCFinal(cb, inexpr: true);

            // The condition is <=, so FOR i:=1 TO 10 BY 2 gives for (i=1;i<=10;(i)+=2); DOWNTO
            // uses >= and counts down.
            cb.Write(this.isdownto ? ">=" : "<=");

            this.end.ToCFinal(cb, inexpr: true);

            cb.Write(";(");

            // The iterator is wrapped in parentheses so that a compound expression binds before ++
            // or +=.
            this.iterator.ToCFinal(cb, inexpr: true);

            cb.Write(")");

            // Without a BY clause the step is one, or minus one for DOWNTO.
            if (this.step == null) cb.Write(this.isdownto ? "--" : "++");
            else
            {
                cb.Write(this.isdownto ? "-=" : "+=");

                this.step.ToCFinal(cb, inexpr: true);
            }

            cb.WriteLine(")");

            cb.WriteLine("{{");

            foreach (StObject st in this.statements)
            {
                st.ToCFinal(cb, inexpr: false);
            }

            cb.WriteLine("}}");
        }
    }
}
