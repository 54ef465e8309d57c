/*
 * Holds a special action as a kind plus an argument array and moves it to and from XML. Save
 * writes the kind as the E attribute and one child element per argument, naming a window or screen
 * by its Name. Load reads the kind back and keeps every child's text as a string argument,
 * whatever the child element is called. LoadInstance must run after Load to swap the first
 * argument's name for the matching window or screen of the current project.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// 特殊的动作
    /// </summary>
    public class UDVActionSp : UDVAction, IUDVActionSp
    {

        /// <summary>
        /// Until Load runs, the action defaults to ShowScreen with no arguments.
        /// </summary>
        private Enum_UDVActionSp e = Enum_UDVActionSp.ShowScreen;
        /// <summary>
        /// Starts empty rather than null; Save still checks for null because the Args setter
        /// accepts any array.
        /// </summary>
        private object[] args=new object[0];

        #region INTERFACE

        public override string XName
        {
            get
            {
                return "UDVActionSp";
            }
        }

        public Enum_UDVActionSp E { get => e; set => e = value; }
        public object[] Args { get => args; set => args = value; }

        #endregion INTERFACE

        #region FUNCTION

        public override void Invoke()
        {
        }

        /// <summary>
        /// The copy shares this action's args array, so a later LoadInstance on either action
        /// replaces the first argument in both.
        /// </summary>
        public override IUDVAction Clone()
        {
            return new UDVActionSp()
            {
                e = this.e,
                args = this.args
            };
        }

        public override void Save(XElement xe)
        {
            xe.SetV("E", this.e.ToString());
            if (args != null)
            {
                foreach (var arg in args)
                {
                    if (arg is Common.UDVs.IUDVWindow)
                    {
                        xe.AddC("UDVWindow")
                            .SetValue(((Common.UDVs.IUDVWindow)arg).Name);
                    }
                    else if (arg is Common.UDVs.IUDVScreen)
                    {
                        xe.AddC("UDVScreen")
                            .SetValue(((Common.UDVs.IUDVScreen)arg).Name);
                    }
                    else
                    {
                        // A null argument is written as an empty Value element.
                        xe.AddC("Value").SetValue(arg?.ToString() ?? string.Empty);
                    }
                }
            }
        }

        public override void Load(XElement xe)
        {
            var project = UDVFileStored.Loading?.LoadingProject ?? (UDVProject)Common.App.MC.UDV;
            var args = new List<object>();
            try
            {
                // If parsing throws, the exception is swallowed and e keeps the kind it had, which
                // is ShowScreen on a fresh object.
                this.e = (Enum_UDVActionSp)Enum.Parse(typeof(Enum_UDVActionSp), xe.GetV("E"));
            }
            catch (Exception)
            {

            }
            foreach (var xchild in xe.Elements())
            {
                args.Add(xchild.Value);
            }
            this.args = args.ToArray();

        }

        /// <summary>
        /// For example, after Load of E ShowWindow with &lt;UDVWindow&gt;Main&lt;/UDVWindow&gt;,
        /// args[0] is the string "Main"; here it becomes the project's window named Main, or null
        /// if no window has that name. Other kinds and an empty args array are left as they are.
        /// </summary>
        public override void LoadInstance()
        {
            var prj = Common.App.MC.UDV;
            if (prj == null)
            {
                return;
            }
            switch (e)
            {
                default:
                    break;
                case Enum_UDVActionSp.ShowWindow:
                case Enum_UDVActionSp.CloseWindow:
                    if (args.Count() >= 1)
                    {
                        args[0] = prj.Windows.FirstOrDefault(_window => _window.Name.Equals(args[0]));
                    }
                    break;
                case Enum_UDVActionSp.ShowScreen:
                case Enum_UDVActionSp.CloseScreen:
                    if (args.Count() >= 1)
                    {
                        args[0] = prj.Screens.FirstOrDefault(_screen => _screen.Name.Equals(args[0]));
                    }
                    break;
            }

        }

        #endregion FUNCTION

    }
}
