/*
 * Enums for where chart text is placed and how charts are laid out in columns.
 */
using System.Windows;


using Prism.Unity;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public enum ChartTextMode { Hidden, Top, Bottom, Left, Right };
    public enum LayoutMode { Square, SingleColumn, TwoColumns, ThreeColumns};
}
