using System;

namespace Draverio.Test.Simulates {
    /// <summary>
    /// 一个结构, 用于集中管理和引用一批函数指针
    /// </summary>
    public struct Context {
        /// <summary>
        /// 格式为 int (int,int) 的函数指针
        /// </summary>
        public IntPtr funciii;
        /// <summary>
        /// 格式为 long (long,long) 的函数指针
        /// </summary>
        public IntPtr funclll;
        /// <summary>
        /// 格式为 float (float,float) 的函数指针
        /// </summary>
        public IntPtr funcfff;
        /// <summary>
        /// 格式为 double (double,double) 的函数指针
        /// </summary>
        public IntPtr funcddd;
    }

    /// <summary>
    /// 输入 2个 integer, 返回 1个 integer 的函数的委托类型
    /// </summary>
    public delegate int Handler_Func_II_I(int i0,int i1);

    /// <summary>
    /// 输入 2个 long, 返回 1个 long 的函数的委托类型
    /// </summary>
    public delegate long Handler_Func_LL_L(long i0,long i1);

    /// <summary>
    /// 输入 2个 float, 返回 1个 float 的函数的委托类型
    /// </summary>
    public delegate float Handler_Func_FF_F(float i0,float i1);

    /// <summary>
    /// 输入 2个 double, 返回 1个 double 的函数的委托类型
    /// </summary>
    public delegate double Handler_Func_DD_D(double i0,double i1);

    /// <summary>
    /// 输入 1个 ref Context 结构, 返回任意的指针, 作为初始化一个架构类的使用数据的函数的委托类型
    /// </summary>
    public delegate IntPtr Handler_InitializeContext(ref Context ctx);

}
