/*
 * Provides a ladder-specific robot icon type that adds nothing to the inherited LLM_AIRobotIcon
 * and only runs the base constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Draverio.Common;
using Draverio.Common.Maths;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using Draverio.View.Mains;
using Draverio.View.Programs.Ladders.Drawings;
using Draverio.LLM.Gens;

namespace Draverio.View.Programs.Ladders
{
    public class LadAIRobotIcon : LLM_AIRobotIcon
    {
        public LadAIRobotIcon()
        {
        }
    }
}
