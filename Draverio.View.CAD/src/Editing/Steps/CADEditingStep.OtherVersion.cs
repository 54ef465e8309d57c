/*
 * Defines the abstract base for one stage of an interactive CAD edit, and the factory that starts
 * an edit from a menu command. A host reads ShowTarget, Auxiliaries, AuxiliaryPens and the input
 * lists to draw the stage and prompt for input. Mouse points go in through MouseModify and typed
 * values through InputModify, and Next and Previous move between stages until Next returns null.
 * FirstStep maps each creation command to a fresh shape wrapped in its create step. It maps each
 * modify command to a transform step whose target MakeSureSelection or MakeSureSelectionEx builds
 * from the active editor's selection.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Core.CAD.Shapes;
using Draverio.GL;
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using PointF = Draverio.GL.PointF;

namespace Draverio.View.CAD.Editing.Steps;

/// <summary>
/// Subclasses supply the drawing extras, the prompt text and the transitions; the base holds the
/// four shared fields, which only the constructor sets and the getter-only properties expose.
/// </summary>
public abstract class CADEditingStep
{
    protected IMCommand command; // 命令
    protected ICAD cad; // cad图
    protected ICADObject target; // 编辑的目标对象
    /// <summary>
    /// FirstStep always starts at 0; a subclass that chains stages passes step + 1 or step - 1 to
    /// the next instance, as CADMouseActionStep does.
    /// </summary>
    protected int step; // 当前步骤
    /// <summary>
    /// 编辑的命令
    /// </summary>
    public IMCommand Command
    {
        get { return command; }
    }
    /// <summary>
    /// 编辑的图像
    /// </summary>
    public ICAD CAD
    {
        get { return cad; }
    }
    /// <summary>
    /// 编辑的对象
    /// </summary>
    public ICADObject Target
    {
        get { return target; }
    }
    /// <summary>
    /// 当前的步骤
    /// </summary>
    public int Step
    {
        get { return step; }
    }
    /// <summary>
    /// 是否显示目标对象
    /// </summary>
    public abstract bool ShowTarget
    { 
        get; 
    }
    /// <summary>
    /// 附加对象列表
    /// </summary>
    public abstract IList<ICADObject> Auxiliaries
    {
        get;
    }
    /// <summary>
    /// 附加对象的画笔列表
    /// </summary>
    public abstract IList<PenF> AuxiliaryPens
    { 
        // CADMouseActionStep builds this list and Auxiliaries under the same conditions and in the
        // same order, so the pen at each index draws the auxiliary at that index.
        get;
    }
    /// <summary>
    /// 该步骤的输入类型
    /// </summary>
    public virtual Enum_EditingStepInputType InputType { get { return Enum_EditingStepInputType.None; } }
    /// <summary>
    /// 输入数据的类型列表
    /// </summary>
    public virtual IList<Type> InputTypeList 
    {
        get 
        {
            // Maps the input kind to the value types a typed entry must supply; LengthAndAngle and
            // WidthAndHeight both expect two floats, and any kind without a case falls to a single
            // float.
            switch (InputType)
            {
                case Enum_EditingStepInputType.None:
                    // An empty array, so a step whose kind is None asks for no values.
                    return new Type[0];
                case Enum_EditingStepInputType.Number:
                    return new Type[] { typeof(int) };
                case Enum_EditingStepInputType.Point:
                    return new Type[] { typeof(PointF) };
                case Enum_EditingStepInputType.LengthAndAngle:
                    return new Type[] { typeof(float), typeof(float) };
                case Enum_EditingStepInputType.WidthAndHeight:
                    return new Type[] { typeof(float), typeof(float) };
                case Enum_EditingStepInputType.Text:
                    return new Type[] { typeof(string) };
                default:
                    return new Type[] { typeof(float) };
            }
        }
    }
    /// <summary>
    /// 输入数据的名称列表
    /// </summary>
    public virtual IList<string> InputNameList
    {
        get
        {
            // Gives one label per expected value: LengthAndAngle gets the localized length label
            // and a degree sign, WidthAndHeight gets W and H, and Number, Point, Text and every
            // other kind get one blank label, matching the single type InputTypeList returns for
            // them.
            switch (InputType)
            {
                case Enum_EditingStepInputType.None:
                    return new string[0];
                case Enum_EditingStepInputType.LengthAndAngle:
                    return new string[] { Resources.MC_Length, "°" };
                case Enum_EditingStepInputType.WidthAndHeight:
                    return new string[] { "W", "H" };
                default:
                    return new string[] { string.Empty };
            }
        }
    }
    /// <summary>
    /// 输入描述
    /// </summary>
    public abstract string InputDescription
    { 
        get; 
    }
    /// <summary>
    /// 输入的选择列表
    /// </summary>
    public abstract IList<string> InputSelectList
    {
        get;
    }
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="_command">编辑的命令</param>
    /// <param name="_cad">编辑的图像</param>
    /// <param name="_target">编辑的对象</param>
    /// <param name="_step">当前的步骤</param>
    public CADEditingStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step)
    {
        // Only stores the arguments without checks; target may be null, as the modify cases in
        // FirstStep pass null and set the target afterwards through ITransformStep.SetTarget.
        command = _command;
        cad = _cad;
        target = _target;
        step = _step;
    }
    /// <summary>
    /// 鼠标点击修改目标对象
    /// </summary>
    /// <param name="p"></param>
    public virtual void MouseModify(PointF p)
    {
        // Mouse input goes through the same path as typed input: the subclass turns the point into
        // an object array, and InputModify applies it, so the editing logic is written once.
        object[] numbers = Mouse2Input(p);
        InputModify(numbers);
    }
    /// <summary>
    /// 输入修改目标对象
    /// </summary>
    /// <param name="ps"></param>
    public abstract void InputModify(object[] ps);
    /// <summary>
    /// 将点击坐标转换为输入数据
    /// </summary>
    /// <param name="p">点击坐标</param>
    /// <returns>转换后的数据</returns>
    public abstract object[] Mouse2Input(PointF p);
    /// <summary>
    /// 返回上一步的输入数据
    /// </summary>
    /// <returns>上一步的数据</returns>
    public abstract object[] InputBack();
    /// <summary>
    /// 返回上一步的鼠标坐标
    /// </summary>
    /// <returns>上一步的鼠标坐标</returns>
    public abstract PointF MouseBack();
    /// <summary>
    /// 在鼠标模式中,输入框模式中选择了某一项
    /// </summary>
    /// <param name="index">选择的项的索引</param>
    public abstract void InputSelect(int index);
    /// <summary>
    /// 取消该步骤的编辑
    /// </summary>
    public abstract void Cancel();
    /// <summary>
    /// 回退
    /// </summary>
    /// <returns>下一步</returns>
    public abstract CADEditingStep Previous();
    /// <summary>
    /// 进入下一步,或进入结束
    /// </summary>
    /// <returns>下一步,如果是结束返回null</returns>
    public abstract CADEditingStep Next();
    /// <summary>
    /// 至少要选中一个图元变换
    /// </summary>
    /// <param name="cmd">命令</param>
    /// <param name="cad">圆图</param>
    /// <param name="step">该步骤</param>
    /// <returns>第一个步骤</returns>
    public static CADEditingStep? MakeSureSelection(IMCommand cmd, ICAD cad, ITransformStep step)
    {
        // Reads the selection from whichever editor is currently active, not from the cad
        // argument.
        CADEditor cadEditor = Draverio.Common.App.CADEditor.ActivedItem as CADEditor;
        // With nothing selected, every object in the editor's core is put into the group, so the
        // transform acts on the whole drawing.
        if (cadEditor.Select.Count == 0)
        {
            ICADTransformGroup group = new CADTransformGroup();
            foreach (ICADObject item in cadEditor.Core.Objects)
            {
                group.AddItem(item);
            }
            step.SetTarget(group);
            // The step is returned through an as-cast, so a step type that does not derive from
            // CADEditingStep comes back as null.
            return step as CADEditingStep;
        }
        else
        {
            // Otherwise only the selected objects go into the group, in selection order.
            ICADTransformGroup group = new CADTransformGroup();
            for (int i = 0; i < cadEditor.Select.Count; i++)
            {
                group.AddItem(cadEditor.Select[i]);
            }
            step.SetTarget(group);
            return step as CADEditingStep;
        }
    }
    /// <summary>
    /// 至少要选中一个图元变换,图元是集合的
    /// </summary>
    /// <param name="cmd">命令</param>
    /// <param name="cad">圆图</param>
    /// <param name="step">该步骤</param>
    /// <returns>第一个步骤</returns>
    public static CADEditingStep? MakeSureSelectionEx(IMCommand cmd, ICAD cad, ITransformStep step)
    {
        CADEditor cadEditor = Draverio.Common.App.CADEditor.ActivedItem as CADEditor;
        // Unlike MakeSureSelection, an empty selection does not fall back to all objects; the
        // caller gets a Select2TransformStep built around the editor and the original step, with
        // IsCollection set, instead of the step itself.
        if (cadEditor.Select.Count == 0)
        {
            return new Select2TransformStep(cmd, cad, cadEditor, step) { IsCollection = true };
        }
        else
        {
            // A non-empty selection is packed into a CADTransformFromOne rather than a
            // CADTransformGroup; the array commands in FirstStep are the callers of this variant.
            ICADTransformFromOne fromOne = new CADTransformFromOne();
            for (int i = 0; i < cadEditor.Select.Count; i++)
            {
                fromOne.AddItem(cadEditor.Select[i]);
            }
            step.SetTarget(fromOne);
            return step as CADEditingStep;
        }
    }
    /// <summary>
    /// 根据命令找到第一步
    /// </summary>
    /// <param name="cmd">命令</param>
    /// <param name="cad">图形</param>
    /// <returns>创建的第一步</returns>
    public static CADEditingStep? FirstStep(IMCommand cmd, ICAD cad)
    {
        // A null command yields a null enum and the method falls through to return null; any
        // command value without a case below also returns null.
        Enum_MUICommand? eCmd = cmd?.E;
        if (eCmd != null)
        {
            switch (eCmd)
            {
                case Enum_MUICommand.CAD_CREATE_LINE:
                case Enum_MUICommand.CAD_CREATE_POLYLINE:
                case Enum_MUICommand.CAD_CREATE_CURLINE:
                    {
                        // Line, polyline and curve-line commands all start from the same empty
                        // CADLine and share LineCreateStep, which receives the command itself.
                        CADLine line = new();
                        return new LineCreateStep(cmd!, cad, line, 0);
                    }
                case Enum_MUICommand.CAD_CREATE_ELLIPSE:
                case Enum_MUICommand.CAD_CREATE_ELLIPSE_1:
                case Enum_MUICommand.CAD_CREATE_ELLIPSE_2:
                case Enum_MUICommand.CAD_CREATE_ELLIPSE_3:
                    {
                        // Ellipse commands start a closed arc with KeptSquare false, the circle
                        // commands below set KeptSquare true, and the arc commands leave the shape
                        // open but keep KeptSquare true.
                        CADArc arc = new();
                        arc.Closed = true;
                        arc.KeptSquare = false;
                        return new EllipseCreateStep(cmd!, cad, arc, 0);
                    }
                case Enum_MUICommand.CAD_CREATE_CIRCLE:
                case Enum_MUICommand.CAD_CREATE_CIRCLE_1:
                case Enum_MUICommand.CAD_CREATE_CIRCLE_2:
                case Enum_MUICommand.CAD_CREATE_CIRCLE_3:
                case Enum_MUICommand.CAD_CREATE_CIRCLE_4:
                    {
                        CADArc arc = new();
                        arc.Closed = true;
                        arc.KeptSquare = true;
                        return new CircleCreateStep(cmd!, cad, arc, 0);
                    }
                case Enum_MUICommand.CAD_CREATE_ARC:
                case Enum_MUICommand.CAD_CREATE_ARC_1:
                case Enum_MUICommand.CAD_CREATE_ARC_2:
                case Enum_MUICommand.CAD_CREATE_ARC_3:
                case Enum_MUICommand.CAD_CREATE_ARC_4:
                case Enum_MUICommand.CAD_CREATE_ARC_5:
                case Enum_MUICommand.CAD_CREATE_ARC_6:
                case Enum_MUICommand.CAD_CREATE_ARC_7:
                case Enum_MUICommand.CAD_CREATE_ARC_8:
                case Enum_MUICommand.CAD_CREATE_ARC_9:
                case Enum_MUICommand.CAD_CREATE_ARC_10:
                    {
                        CADArc arc = new();
                        arc.Closed = false;
                        arc.KeptSquare = true;
                        return new ArcCreateStep(cmd!, cad, arc, 0);
                    }
                case Enum_MUICommand.CAD_CREATE_POLYGON:
                case Enum_MUICommand.CAD_CREATE_POLYGON_1:
                case Enum_MUICommand.CAD_CREATE_POLYGON_2:
                    {
                        CADRegularPolygon polygon = new();
                        return new PolygonCreateStep(cmd!, cad, polygon, 0);
                    }
                case Enum_MUICommand.CAD_CREATE_BEZIER:
                    {
                        CADBezier bezier = new();
                        return new BezierCreateStep(cmd!, cad, bezier, 0);
                    }
                case Enum_MUICommand.CAD_CREATE_B_SPLINE:
                case Enum_MUICommand.CAD_CREATE_B_SPLINE_1:
                case Enum_MUICommand.CAD_CREATE_B_SPLINE_2:
                    {
                        CADBSpline bspline = new();
                        // The spline starts with one control point at the origin; only
                        // CAD_CREATE_B_SPLINE_2 also turns on FitToControlPoints.
                        bspline.AddControlPoint(new Draverio.Common.Maths.Geometries.PointF(0,0));
                        if (cmd!.E == Enum_MUICommand.CAD_CREATE_B_SPLINE_2)
                        {
                            bspline.FitToControlPoints = true;
                        }
                        return new BSplineCreateStep(cmd!, cad, bspline, 0);
                    }
                case Enum_MUICommand.CAD_CREATE_TEXT:
                    {
                        CADText text = new();
                        return new TextCreateStep(cmd!, cad, text, 0);
                    }
                case Enum_MUICommand.CAD_CREATE_IMAGE:
                    {
                        OpenFileDialog ofd = new();
                        // The filter is the localized image-file label, then one wildcard pattern
                        // per listed extension joined with semicolons, in the label|patterns form
                        // the dialog expects.
                        ofd.Filter = string.Format("{0}|*.{1};*.{2};*.{3};*.{4};*.{5};*.{6};*.{7};*.{8}", 
                            Resources.MC_Image_File, "gif", "ico", "jpe*", "jpg", "png", "tif", "bmp", "wmp");
                        // ShowDialog returns a nullable bool, so comparing against true treats
                        // both a cancel and a null result as no file chosen, and no step is
                        // started.
                        if (ofd.ShowDialog() != true)
                        {
                            return null;
                        }
                        // The chosen file is opened and decoded here, before the step exists, so
                        // the create step always receives a loaded image.
                        BitmapSource image = BitmapFrame.Create(ofd.OpenFile());
                        CADImage adImage = new();
                        adImage.Image = image;
                        return new ImageCreateStep(cmd!, cad, adImage, 0);
                    }
                case Enum_MUICommand.CAD_MODIFY_MOVE_POINT:
                case Enum_MUICommand.CAD_MODIFY_MOVE:
                    {
                        // Transform steps are built with a null target and step 0, then receive
                        // their target from the selection helper, which also returns them.
                        MoveStep move = new(cmd!, cad, null, 0);
                        return MakeSureSelection(cmd!, cad, move);
                    }
                case Enum_MUICommand.CAD_MODIFY_ROTATE:
                    {
                        RotateStep rotate = new(cmd!, cad, null, 0);
                        return MakeSureSelection(cmd!, cad, rotate);
                    }
                case Enum_MUICommand.CAD_MODIFY_SCALE:
                    {
                        ScaleStep scale = new(cmd!, cad, null, 0);
                        return MakeSureSelection(cmd!, cad, scale);
                    }
                case Enum_MUICommand.CAD_MODIFY_MIRROR:
                    {
                        MirrorStep mirror = new(cmd!, cad, null, 0);
                        return MakeSureSelection(cmd!, cad, mirror);
                    }
                case Enum_MUICommand.CAD_MODIFY_ARMY:
                case Enum_MUICommand.CAD_MODIFY_ARMY_1:
                    {
                        // The array commands go through MakeSureSelectionEx, so with an empty
                        // selection they start with a selection step instead of acting on every
                        // object.
                        MatrixArmyStep army = new(cmd!, cad, null, 0);
                        return MakeSureSelectionEx(cmd!, cad, army);
                    }
                case Enum_MUICommand.CAD_MODIFY_ARMY_2:
                    {
                        PathArmyStep army = new(cmd!, cad, null, 0);
                        return MakeSureSelectionEx(cmd!, cad, army);
                    }
                case Enum_MUICommand.CAD_MODIFY_ARMY_3:
                    {
                        CircleArmyStep army = new(cmd!, cad, null, 0);
                        return MakeSureSelectionEx(cmd!, cad, army);
                    }
            }
        }
        return null;
    }
}
