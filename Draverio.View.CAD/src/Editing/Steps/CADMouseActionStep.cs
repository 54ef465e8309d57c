/*
 * Turns a mouse action on an existing CAD object into an editing step that previews the change on
 * a clone and then commits it. GetProbSteps builds the alternative steps for one action and links
 * each of them to the full list. The constructor clones the target and records the old point. Each
 * input moves a baseline and writes the offset or angle into the command. Next either executes the
 * command and ends, or in copying mode commits and chains a follow-up step that Load fills from
 * this one.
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
using System.Linq;
using System.Text;
using PointF = Draverio.GL.PointF;

namespace Draverio.View.CAD.Editing.Steps;

public class CADMouseActionStep : CADEditingFromBasePointStep
{
    protected ICADMouseAction action; // 命令行为
    protected IList<Tuple<CADMouseActionStep,string>> optionals; // 临近的对象,命令说明
    protected ICADObject? previous; // 临近的上一个对象,不一定存在
    protected ICADObject? next; // 临近的下一个对象,不一定存在
    /// <summary>
    /// Starts as a zero-length line at the start point; InputModify moves its end, so the line
    /// shows the drag, and GetBasePoint reads its start.
    /// </summary>
    protected ICADObject baseline; // 参考线
    /// <summary>
    /// Built only when a neighbour exists, in the order previous, target, next; in copying mode
    /// Next adds it in place of the lone target.
    /// </summary>
    protected ICADSequence? sequence; // 连接上下对象成的sequence
    /// <summary>
    /// Set only for point-valued commands; InputModify adds the baseline offset to it.
    /// </summary>
    protected PointF oldpoint; // 修改前的点坐标
    /// <summary>
    /// Switched on by the copy entry in InputSelectList; it turns Next, Previous and Cancel from a
    /// single commit into a chain of copies.
    /// </summary>
    protected bool iscopying; // 是否在复制中
    /// <summary>
    /// 根据命令行为和cad获得可能的附加行为
    /// </summary>
    /// <param name="_action">命令行为</param>
    /// <param name="_cad">cad图</param>
    /// <returns>可能的行为列表</returns>
    public static IList<Tuple<CADMouseActionStep,string>> GetProbSteps(ICADMouseAction _action, ICAD _cad)
    {
        List<Tuple<CADMouseActionStep, string>> list = new();
        ICADObject? target = null;
        // Only property-change commands yield steps; for any other command, or a property kind
        // without a case below, the returned list is empty.
        if (_action.Command is ICADChangeProperty)
        {
            ICADChangeProperty command = (ICADChangeProperty)(object)_action.Command;
            target = command.Target;
            switch (command.E)
            {
                case Enum_CADChangeProperty.START:
                    // 选择的是起点的移动,可以继续的有前面的图元拉伸
                    list.Add(new Tuple<CADMouseActionStep, string>(
                        new CADMouseActionStep(_action, _cad, target, 0, 
                            target.Sequence?.GetItem(target.IndexOfSequence - 1)?.Clone(), null), 
                        Resources.MC_Stretch));
                    // The elongate option gets the same neighbour as the stretch option, but
                    // through its own Clone call, so the two candidates do not share a preview
                    // object.
                    list.Add(new Tuple<CADMouseActionStep, string>(new ResizeLengthStep(_action, _cad, target, 0,
                            target.Sequence?.GetItem(target.IndexOfSequence - 1)?.Clone(), null),
                        Resources.MC_Elongate));
                    break;
                case Enum_CADChangeProperty.END:
                    // 选择的是终点的移动,可以继续的有后面的图元拉伸
                    list.Add(new Tuple<CADMouseActionStep, string>(
                        new CADMouseActionStep(_action, _cad, target, 0,
                            null, target.Sequence?.GetItem(target.IndexOfSequence + 1)?.Clone()),
                        Resources.MC_Stretch));
                    list.Add(new Tuple<CADMouseActionStep, string>(new ResizeLengthStep(_action, _cad, target, 0,
                            null, target.Sequence?.GetItem(target.IndexOfSequence + 1)?.Clone()),
                        Resources.MC_Elongate));
                    break;
                case Enum_CADChangeProperty.ARC:
                    // Arc and added-point actions use the single-object constructor, which clones
                    // both neighbours from the sequence, and get a blank label.
                    list.Add(new Tuple<CADMouseActionStep, string>(
                        new CADMouseActionStep(_action, _cad, target, 0),
                        string.Empty));
                    break;
                case Enum_CADChangeProperty.POINT_ADD:
                    list.Add(new Tuple<CADMouseActionStep, string>(
                    new CADMouseActionStep(_action, _cad, target, 0),
                    string.Empty));
                    break;
            }
        }
        // Every candidate receives the same list instance, itself included, so InputDescription
        // can name all the alternatives from any one of them.
        foreach (var item in list)
        {
            item.Item1.Optionals = list;
        }
        return list;
    }
    /// <summary>
    /// 构造函数,输入的是单个对象
    /// </summary>
    /// <param name="_action">命令行为</param>
    /// <param name="_cad">cad图</param>
    /// <param name="_target">对象</param>
    /// <param name="_step">该步骤</param>
    public CADMouseActionStep(ICADMouseAction _action, ICAD _cad, ICADObject _target, int _step)
        : this(_action, _cad, _target, _step, 
              _target.Sequence?.GetItem(_target.IndexOfSequence - 1)?.Clone(),
              _target.Sequence?.GetItem(_target.IndexOfSequence + 1)?.Clone())
    {

    }
    /// <summary>
    /// 构造函数,输入的是两个对象
    /// </summary>
    /// <param name="_action">命令行为</param>
    /// <param name="_cad">cad图</param>
    /// <param name="_target">避免这个对象的副作用而复制的对象</param>
    /// <param name="_step">该步骤</param>
    /// <param name="_previous">前一个对象</param>
    /// <param name="_next">后一个对象</param>
    public CADMouseActionStep(ICADMouseAction _action, ICAD _cad, ICADObject _target, int _step, ICADObject? _previous, ICADObject? _next)
        : base(null, _cad, _target != null ? _target.Clone() : null, _step)
    {
        // The base receives a null command and a clone of the target, so the SetValue calls in
        // InputModify act on that clone rather than on the object passed in.
        action = _action;
        previous = _previous;
        next = _next;
        baseline = new CADLine();
        // For point-valued commands the baseline starts at the property's old value and oldpoint
        // keeps a copy of it; otherwise the baseline starts at the action's own point and oldpoint
        // keeps its default.
        if (action.Command is ICADChangeProperty<Draverio.Common.Maths.Geometries.PointF>) // 以Point为基坐标
        {
            ICADChangeProperty<Draverio.Common.Maths.Geometries.PointF> dopoint = (ICADChangeProperty<Draverio.Common.Maths.Geometries.PointF>)(object)action.Command;
            oldpoint = new(dopoint.OldValue.X,dopoint.OldValue.Y);
            baseline.StartPoint = dopoint.OldValue;
            baseline.EndPoint = dopoint.OldValue;
        }
        else
        {
            baseline.StartPoint = action.Point;
            baseline.EndPoint = baseline.StartPoint;
        }
        // The sequence joins previous, target and next in that order, so a connected chain can be
        // added as one object; with no neighbours it stays null.
        if (previous != null || next != null) //有相邻对象,鼠标修改连接
        {
            sequence = new CADSequence();
            if (previous != null)
            {
                sequence.AddItem(previous);
            }
            sequence.AddItem(target);
            if (next != null)
            {
                sequence.AddItem(next);
            }
        }
    }
    /// <summary>
    /// 动作
    /// </summary>
    public ICADMouseAction Action { get { return action; } }
    /// <summary>
    /// 替代方案
    /// </summary>
    public IList<Tuple<CADMouseActionStep,string>> Optionals
    {
        get { return optionals; }
        set { optionals = value; }
    }
    public override Enum_EditingStepInputType InputType { get { return Enum_EditingStepInputType.LengthAndAngle; } }
    /// <summary>
    /// 显示目标
    /// </summary>
    public override bool ShowTarget
    {
        get { return true; }
    }
    /// <summary>
    /// Neighbours come first, then the baseline; AuxiliaryPens adds its pens under the same checks
    /// and in the same order, so each pen lines up with its object.
    /// </summary>
    public override IList<ICADObject> Auxiliaries
    {
        get 
        {
            List<ICADObject> list = new();
            if (previous != null)
            {
                list.Add(previous);
            }
            if (next != null)
            {
                list.Add(next);
            }
            if (baseline != null)
            {
                list.Add(baseline);
            }
            return list;
        }
    }
    public override IList<PenF> AuxiliaryPens 
    { 
        get 
        {
            List<PenF> list = new();
            if (previous != null)
            {
                list.Add(CADEditor.EditingPen);
            }
            if (next != null)
            {
                list.Add(CADEditor.EditingPen);
            }
            if (baseline != null)
            {
                list.Add(CADEditor.AuxPen0);
            }
            return list;
        }
    }
    /// <summary>
    /// 输入的描述
    /// </summary>
    public override string InputDescription
    {
        get 
        {
            StringBuilder sb = new();
            sb.Append(InputDesciptionFirstLine);
            // Alternatives are listed only when there are more than one, so a step with no list,
            // or the single blank-labelled ARC or POINT_ADD candidate, shows only the first line.
            if (optionals != null && optionals.Count() > 1)
            {
                sb.AppendLine();
                sb.Append(Resources.MC_CAD_Msg53);
                foreach (var item in optionals)
                {
                    sb.AppendLine();
                    sb.Append(" - ");
                    sb.Append(item.Item2); 
                }
            }
            return sb.ToString();
        }
    }
    public virtual string InputDesciptionFirstLine
    {
        get
        {
            // Chooses the prompt by property kind: START and END pick an arc message or a general
            // one by the target's type, ARC and POINT_ADD have their own text, and anything else
            // gives an empty string.
            if (action.Command is ICADChangeProperty)
            {
                Enum_CADChangeProperty e = ((ICADChangeProperty)(object)action.Command).E;
                if (e == Enum_CADChangeProperty.START || e == Enum_CADChangeProperty.END)
                {
                    if (target is ICADArc)
                    {
                        return Resources.MC_CAD_Msg55;
                    }
                    else
                    {
                        return Resources.MC_CAD_Msg52;
                    }
                }
                if (e == Enum_CADChangeProperty.ARC)
                    return Resources.MC_CAD_Msg51;
                if (e == Enum_CADChangeProperty.POINT_ADD)
                    return Resources.MC_ControlPoint;
            }
            return string.Empty;
        }
    }
    /// <summary>
    /// Four choices in a fixed order; InputSelect acts only on index 1, the copy entry.
    /// </summary>
    public override IList<string> InputSelectList { get { return new string[] { Resources.MC_Base_Point, Resources.MC__Copy, Resources.MC_Give_Up, Resources.MC_Exit }; } }
    /// <summary>
    /// 是否在复制粘贴中
    /// </summary>
    /// <returns>是否在复制粘贴中</returns>
    public bool IsCopying()
    {
        return iscopying;
    }
    /// <summary>
    /// 获取基坐标
    /// </summary>
    /// <returns>基坐标</returns>
    public override PointF GetBasePoint()
    {
        // Converts the baseline start from the maths PointF to the GL PointF the base class works
        // with.
        return new(baseline.StartPoint.X, baseline.StartPoint.Y);
    }
    /// <summary>
    /// 基线
    /// </summary>
    /// <returns></returns>
    public ICADObject GetBaseline()
    {
        return baseline;
    }
    /// <summary>
    /// 输入修改,改变目标对象
    /// </summary>
    /// <param name="ps">输入的数据</param>
    public override void InputModify(object[] ps)
    {
        // InputAnalyze, from the base class, turns the raw values into an end point, a length and
        // an angle.
        float l, a = 0;
        InputAnalyze(ps, out PointF end, out l, out a);
        // 更改基线
        baseline.EndPoint = new(end.X, end.Y);
        if (action.Command is ICADChangeProperty<Draverio.Common.Maths.Geometries.PointF>)
        {
            // 确定目标点
            ICADChangeProperty<Draverio.Common.Maths.Geometries.PointF> dopoint = (ICADChangeProperty<Draverio.Common.Maths.Geometries.PointF>)action.Command;
            // The new point is the old point moved by the drag from baseline start to entered end;
            // for example old (10,5), start (2,2) and end (5,6) give (13,9).
            dopoint.NewValue = new(oldpoint.X + end.X - baseline.StartPoint.X, oldpoint.Y + end.Y - baseline.StartPoint.Y);
            // SetValue writes to the cloned target, so the preview shows the change before Next
            // commits it.
            dopoint.SetValue(target, dopoint.NewValue);
        }
        if (action.Command is ICADChangeProperty<float>)
        {
            // 确定目标值
            ICADChangeProperty<float> doFloat = (ICADChangeProperty<float>)action.Command;
            // A float-valued command takes the angle part of the input, not the length.
            doFloat.NewValue = a;
            doFloat.SetValue(target, doFloat.NewValue);
        }
    }
    /// <summary>
    /// 上一步坐标
    /// </summary>
    /// <returns></returns>
    public override object[] InputBack()
    {
        // Replays the last entered point, taken from the baseline end, as input values in the
        // step's own format.
        PointF p = new(baseline.EndPoint.X, baseline.EndPoint.Y);
        return Mouse2Input(p);
    }
    /// <summary>
    /// 选择
    /// </summary>
    /// <param name="index"></param>
    public override void InputSelect(int index)
    {
        if (index == 1)
        {
            iscopying = true;
        }
    }
    /// <summary>
    /// 下一步
    /// </summary>
    /// <returns></returns>
    public override CADEditingStep? Next()
    {
        // In copying mode the first Next executes the command itself; each later Next adds the
        // current clone, or the connected sequence when neighbours exist, as a new object, and the
        // chain continues with a step numbered one higher.
        if (iscopying)
        {
            // 复制
            if (step == 0)  // 第一步, 目的是复制的创建
            {
                cad.StackExecute(action.Command);
            }
            else
            {
                if (sequence != null)
                {
                    cad.AddObject(sequence);
                }
                else
                {
                    cad.AddObject(target);
                }
            }
            // Neighbours are passed as null because Load replaces them with fresh clones; the new
            // step clones target again, so the object just added is not the one the next input
            // edits.
            CADMouseActionStep mouse = new(action, cad, target, step + 1, null, null);
            mouse.Load(this);
            return mouse;
        }
        // Outside copying mode the command is executed once, and returning null ends the edit.
        cad.StackExecute(action.Command);
        return null;
    }
    /// <summary>
    /// 上一步
    /// </summary>
    /// <returns></returns>
    public override CADEditingStep? Previous()
    {
        if (iscopying)
        {
            // Step 0 has no earlier copy to go back to, so null is returned.
            if (step == 0)
            {
                return null;
            }
            else
            {
                // Undoes one stack entry and rebuilds the step one number lower from this step's
                // state.
                cad.StackUndo(1);
                CADMouseActionStep mouse = new(action, cad, target, step - 1, null, null);
                mouse.Load(this);
                return mouse;
            }
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// 取消
    /// </summary>
    public override void Cancel()
    {
        if (iscopying)
        {
            // Undoes step - 1 entries; at step 3, for example, two entries are undone, and at step
            // 0 or 1 nothing is undone here.
            if (step > 1)
            {
                cad.StackUndo(step - 1);
            }
        }
    }
    /// <summary>
    /// 加载新的副本
    /// </summary>
    /// <param name="that">新副本</param>
    public virtual void Load(CADMouseActionStep that)
    {
        // Neighbours are cloned again, so the new step's previews are separate from the old
        // step's, while the baseline and the alternatives list are shared by reference, so later
        // input moves the same baseline.
        previous = that.previous?.Clone();
        next = that.next?.Clone();
        baseline = that.baseline;
        oldpoint = that.oldpoint;
        iscopying = that.iscopying;
        optionals = that.optionals;
        // The sequence is rebuilt around this step's own target, not the source step's.
        if (previous != null || next != null)
        {
            sequence = new CADSequence();
            if (previous != null)
            {
                sequence.AddItem(previous);
            }
            sequence.AddItem(target);
            if (next != null)
            {
                sequence.AddItem(next);
            }
        }
    }
}
