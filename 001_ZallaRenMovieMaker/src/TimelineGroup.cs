using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace ZallaRen.MovieMaker
{
    /// <summary>
    /// Lets timelines be declared directly inside this element in markup; they fill the Children
    /// collection.
    /// </summary>
    [ContentProperty("Children")]
    public sealed class TimelineGroup : FrameworkElement, IAddChild
    {
        public TimelineGroup()
        {
            // Explicitly creating the timeline collection here or as
            // the default value of the Children property increases
            // the chances that the proper CLR type of the collection
            // will get serialized to markup without explicitly specifying
            // the type.
            this.Children = new TimelineCollection();
        }

        // Provides the parent with child items.
        public static readonly DependencyProperty ChildrenProperty =
           DependencyProperty.Register("Children", typeof(TimelineCollection), typeof(TimelineGroup));

        public TimelineCollection Children
        {
            get { return (TimelineCollection)GetValue(ChildrenProperty); }
            set { SetValue(ChildrenProperty, value); }
        }

        /// <summary>
        /// Markup content goes through here; anything that is not a Timeline is rejected with an
        /// exception.
        /// </summary>
        public void AddChild(object value)
        {
            // Get the value being added to the TimelineGroup as a child.
            if (!(value is Timeline timeline))
            {
                throw new InvalidOperationException("Only Timeline");
            }

            this.Children.Add(timeline);
        }

        public void AddText(string text)
        {
            // Text content is never accepted, even whitespace that reaches this method.
            throw new InvalidOperationException("Only Timeline");
        }
    }
}
