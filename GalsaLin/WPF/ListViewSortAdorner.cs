/*
 * An adorner that draws a small filled triangle near the right edge of the adorned column header,
 * pointing up for ascending and down for descending order. Direction is fixed per instance.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GalsaLin.WPF
{
    /// <summary>
    /// Draws an arrow on a sorted column header showing the sort direction
    /// </summary>
    public class ListViewSortAdorner : Adorner
    {
        /// <summary>
        /// Both triangles are 7 units wide and 4 high; they are parsed once and shared by all
        /// instances.
        /// </summary>
        private static readonly Geometry _ascending = Geometry.Parse("M 0 4 L 3.5 0 L 7 4 Z");
        private static readonly Geometry _descending = Geometry.Parse("M 0 0 L 3.5 4 L 7 0 Z");

        public ListSortDirection Direction { get; private set; }

        public ListViewSortAdorner(UIElement element, ListSortDirection direction) : base(element)
        {
            Direction = direction;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Headers narrower than 20 get no arrow, so it never covers the header's start.
            if (AdornedElement.RenderSize.Width < 20) return;

            // The arrow is placed 15 from the right edge and centred vertically, e.g. a header of
            // 100 by 25 puts it at x 85 to 92 and y 10 to 14.
            drawingContext.PushTransform(new TranslateTransform(AdornedElement.RenderSize.Width - 15, (AdornedElement.RenderSize.Height - 5) / 2));
            drawingContext.DrawGeometry(Brushes.Black, null, Direction == ListSortDirection.Ascending ? _ascending : _descending);
            // Pop undoes the transform pushed above.
            drawingContext.Pop();
        }
    }
}
