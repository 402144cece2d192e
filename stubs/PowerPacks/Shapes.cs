// Stand-in for Microsoft.VisualBasic.PowerPacks, which is not served for Mono: a container control
// that draws the line shapes put in it. Only the members that the action panes use.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.PowerPacks
{
    public abstract class Shape
    {
        bool visible = true;
        internal ShapeContainer Parent;

        public string Name { get; set; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; if (Parent != null) Parent.Invalidate(); }
        }

        internal abstract void Draw(Graphics graphics);
    }

    public class LineShape : Shape
    {
        public Color BorderColor { get; set; } = SystemColors.WindowText;
        public int X1 { get; set; }
        public int X2 { get; set; }
        public int Y1 { get; set; }
        public int Y2 { get; set; }

        internal override void Draw(Graphics graphics)
        {
            // Draws a one-pixel solid line in BorderColor. The PowerPacks LineShape also takes
            // BorderWidth and BorderStyle, which this stub lacks.
            using (Pen pen = new Pen(BorderColor))
                graphics.DrawLine(pen, X1, Y1, X2, Y2);
        }
    }

    public class ShapeCollection
    {
        readonly ShapeContainer owner;
        readonly List<Shape> shapes = new List<Shape>();

        internal ShapeCollection(ShapeContainer owner) { this.owner = owner; }

        internal IEnumerable<Shape> Items { get { return shapes; } }

        public void AddRange(Shape[] items)
        {
            foreach (Shape shape in items)
            {
                shape.Parent = owner;
                shapes.Add(shape);
            }
            owner.Invalidate();
        }
    }

    // Fills its parent behind the other controls, as the designer places it, and draws its shapes.
    public class ShapeContainer : UserControl
    {
        public ShapeContainer()
        {
            Shapes = new ShapeCollection(this);
            Dock = DockStyle.Fill;
            DoubleBuffered = true;
        }

        public ShapeCollection Shapes { get; private set; }

        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
            {
                BackColor = Parent.BackColor;
                SendToBack();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (Shape shape in Shapes.Items)
                if (shape.Visible)
                    shape.Draw(e.Graphics);
        }
    }
}
