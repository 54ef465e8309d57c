/*
 * Lists the creatable actions and their categories; each action name begins with a category name,
 * and CreateInstalledAction relies on that prefix to derive the category.
 */
using Draverio.Common;
using Draverio.Creates;
using Draverio.Wizard;
using System.Windows;

namespace Draverio.Creates
{
    public enum Enum_CreateInstalledAction
    {
        PLC_Project_Custom,
        PLC_Project_European,
        PLC_Project_Japanese,
        PLC_Project_PLCOpen,
        PLC_UDV_Project,
        MC_Project_Custom,
        MC_Project_European,
        MC_Project_Japanese,
        MC_Project_PLCOpen,
        MC_UDV_Project,
        CAD_Editor,
        CAD_Editor3D,
        Robot_ModelBuilder,
    }

    public enum Enum_CreateInstalledActionCategory
    {
        PLC,
        MC,
        CAD,
        Robot,
    }
}
