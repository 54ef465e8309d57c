/*
 * Describes one variable declaration, in which several names share a single address, data type and
 * initial value. Only the names list is created up front; address, type and initial value stay
 * null until set, so readers must allow for their absence.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.CodeSys.STs;

namespace Draverio.Core.CodeSys.STs.Variables
{
    /// <summary>
    /// <<変数の定義情報>> %stvardeclear
    /// </summary>
    public class StVariableDeclear : StObject, IStVariableDeclear
    {
        private List<IStName> names;

        // @address
        private IStAddress address;

        // datatype
        private IStDataType datatype;

        // initialvalue
        private IStInitialValue initialvalue;



        public StVariableDeclear()
        {
            // Names starts empty, and duplicate names are not rejected here.
            this.names = new List<IStName>();
        }

        /// <summary>
        /// 変数名
        /// </summary>
        public IList<IStName> Names => this.names;

        /// <summary>
        /// アドレス
        /// </summary>
        public IStAddress Address
        {
            set => this.address = value;
            get => this.address;
        }

        /// <summary>
        /// データ型
        /// </summary>
        public IStDataType DataType
        {
            set => this.datatype = value;
            get => this.datatype;
        }

        /// <summary>
        /// 初期値
        /// </summary>
        public IStInitialValue InitialValue
        {
            set => this.initialvalue = value;
            get => this.initialvalue;
        }
    }
}
