// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005 (RibbonEnums.cs:
// IRibbonTool, IRibbonToolPanel). Compiled into InfragisticsWindows (005).
using System;

namespace Infragistics.Windows.Ribbon
{
    /// <summary>
    /// Marks a type (or interface) as a ribbon tool.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
    public sealed class RibbonToolAttribute : Attribute
    {
    }

    /// <summary>
    /// An element that sizes the tools it holds (a panel of a ribbon group).
    /// </summary>
    internal interface IRibbonToolSizingContainer
    {
    }
}

namespace Infragistics.Windows.Ribbon.Internal
{
    /// <summary>
    /// What the ribbon does with a tool of a given kind (IRibbonTool.ToolProxy); each tool kind has its own.
    /// </summary>
    public abstract class RibbonToolProxy
    {
    }
}
