using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Resources;
using System.Windows;

// 有关程序集的一般信息由以下
// 控制。更改这些特性值可修改
// 与程序集关联的信息。

// 查看程序集特性的值

[assembly: AssemblyTitle("Draverio.CodeSys")]
[assembly: AssemblyDescription("Codesys 交互编辑更新和交叉引用分析工具")]
[assembly: AssemblyCulture("")]

// 将 ComVisible 设置为 false 会使此程序集中的类型
//对 COM 组件不可见。如果需要从 COM 访问此程序集中的某个类型，
//请将此类型的 ComVisible 特性设置为 true。

[assembly: ComVisible(false)]

[assembly: NeutralResourcesLanguage("zh-CN")]

[assembly: ThemeInfo(
    ResourceDictionaryLocation.None, //主题特定资源词典所处位置
                                     //(在页面或应用程序资源字典中
                                     // 未找到某个资源的情况下使用)
    ResourceDictionaryLocation.SourceAssembly //常规资源词典所处位置
                                              //(在页面、应用程序或任何主题特定资源字典中
                                              // 未找到某个资源的情况下使用)
)]


//程序集的版本信息由下列四个值组成:
//
//      主版本
//      次版本
//      生成号
//      修订号
//
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
