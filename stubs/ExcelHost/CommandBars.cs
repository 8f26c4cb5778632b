// Excel host stand-in (see ExcelApplication.cs): the command bars that Excel shows before the
// ribbon, with the "Worksheet Menu Bar" that the add-ins add their menu to. A button's Click runs
// its handlers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace ExcelHost
{
    internal sealed class HostCommandBars : CommandBars
    {
        private readonly List<HostCommandBar> m_bars = new List<HostCommandBar>();

        public HostCommandBars()
        {
            // Only this one bar exists in this stub, where Excel keeps many built-in command bars.
            m_bars.Add(new HostCommandBar(this, "Worksheet Menu Bar"));
        }

        public int Count => m_bars.Count;

        public CommandBar this[object index] => index is string name
            ? m_bars.FirstOrDefault(b => b.Name == name) ?? throw new ArgumentException("No command bar " + name)
            : m_bars[Convert.ToInt32(index) - 1];

        public CommandBar ActiveMenuBar => m_bars[0];

        /// <summary>
        /// Position, MenuBar and Temporary are ignored here. A missing Name fails the cast, where
        /// Excel assigns a default name.
        /// </summary>
        public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
        {
            var bar = new HostCommandBar(this, (string)Name);
            m_bars.Add(bar);
            return bar;
        }

        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible) =>
            m_bars.Select(b => b.FindControl(Type, Id, Tag, Visible, true)).FirstOrDefault(c => c != null);

        internal void Remove(HostCommandBar bar) => m_bars.Remove(bar);

        public IEnumerator GetEnumerator() => m_bars.GetEnumerator();
    }

    internal sealed class HostCommandBar : CommandBar
    {
        private readonly HostCommandBars m_bars;

        public HostCommandBar(HostCommandBars bars, string name)
        {
            m_bars = bars;
            Name = name;
            HostControls = new HostCommandBarControls();
        }

        public HostCommandBarControls HostControls { get; }

        public string Name { get; set; }

        public bool Visible { get; set; }

        public CommandBarControls Controls => HostControls;

        public void Delete() => m_bars.Remove(this);

        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive) =>
            HostControls.Find(Id, Tag, Recursive is bool recursive && recursive);
    }

    internal sealed class HostCommandBarControls : CommandBarControls
    {
        public List<HostCommandBarControl> Items { get; } = new List<HostCommandBarControl>();

        public int Count => Items.Count;

        /// <summary>
        /// This index counts from zero in this stub, unlike Office's command bar controls, where
        /// the first control is at index 1.
        /// </summary>
        public CommandBarControl this[object index] => Items[Convert.ToInt32(index)];

        /// <summary>A button or a popup menu, before the control at Before or else at the end.</summary>
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            HostCommandBarControl control = Type is MsoControlType type && type == MsoControlType.msoControlPopup
                ? new HostCommandBarPopup(this)
                : new HostCommandBarButton(this);
            control.Id = Id is int id ? id : 1;
            // Before counts from zero here, so Before 1 puts the control after the first one.
            // Office counts positions from 1 and inserts before the control at that position.
            Items.Insert(Before is int before && before <= Items.Count ? before : Items.Count, control);
            return control;
        }

        public HostCommandBarControl Find(object id, object tag, bool recursive)
        {
            foreach (var control in Items)
            {
                if ((tag is string t && control.Tag == t) || (!(tag is string) && id is int i && control.Id == i))
                {
                    return control;
                }
                if (recursive && control is HostCommandBarPopup popup && popup.HostControls.Find(id, tag, true) is { } found)
                {
                    return found;
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    internal class HostCommandBarControl : CommandBarControl
    {
        private readonly HostCommandBarControls m_owner;

        public HostCommandBarControl(HostCommandBarControls owner)
        {
            m_owner = owner;
        }

        public int Id { get; set; }

        public string Caption { get; set; }

        public string Tag { get; set; }

        public bool Visible { get; set; } = true;

        public bool Enabled { get; set; } = true;

        public bool BeginGroup { get; set; }

        public void Delete(object Temporary) => m_owner.Items.Remove(this);
    }

    internal sealed class HostCommandBarButton : HostCommandBarControl, CommandBarButton
    {
        public HostCommandBarButton(HostCommandBarControls owner)
            : base(owner)
        {
        }

        public int FaceId { get; set; }

        public string TooltipText { get; set; }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>What a user's click does: the handlers run, and may cancel the default action.</summary>
        public bool Execute()
        {
            var cancel = false;
            Click?.Invoke(this, ref cancel);
            return cancel;
        }
    }

    internal sealed class HostCommandBarPopup : HostCommandBarControl, CommandBarPopup
    {
        public HostCommandBarPopup(HostCommandBarControls owner)
            : base(owner)
        {
        }

        public HostCommandBarControls HostControls { get; } = new HostCommandBarControls();

        public CommandBarControls Controls => HostControls;
    }
}
