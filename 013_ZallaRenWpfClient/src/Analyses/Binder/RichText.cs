/*
 * Enums for rich text: text decoration kinds, block kinds and inline kinds.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    /// <summary>
    /// None is the zero member, so a default value means no decoration.
    /// </summary>
    public enum TextDecoration
    {
        None,
        Underline,
        Strikethrough,
        Baseline,
        OverLine
    }

    public enum BlockType
    {
        Section,
        Paragraph,
        List,
        Table
    }

    public enum InlineType
    {
        Run,
        Span,
        LineBreak
    }
}
