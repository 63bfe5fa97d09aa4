/*
 * Wraps one shown Fro form for tests and reaches its private fields and handlers through Ui.Field,
 * Ui.SetField and Ui.Call instead of real input. Block data is read from Com_Info, indexed by
 * routine and slot, and defaults to the routine the form shows now. Drop returns the slot a new
 * block took, Join drags between two slots' connectors, and Chain uses both to build a joined
 * start-to-end column. Close answers the closing question and also closes Menu forms.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SF20.Tests
{
    /// <summary>
    /// Drives a shown Fro through its own handlers: palette drops, connector drags, clicks.
    /// Call only inside Ui.Run.
    /// </summary>
    public class FroDriver
    {
        public readonly Fro Form;

        public FroDriver(Fro form = null)
        {
            // The form is shown, then the driver waits until it is visible and pending messages
            // are handled before any handler is called.
            Form = form ?? new Fro();
            Form.Show();
            Ui.WaitFor(() => Form.Visible);
            Application.DoEvents();
        }

        public int Routine { get { return Ui.Field<int>(Form, "Access_Routine"); } }
        public PictureBox DropPanel { get { return Ui.Field<PictureBox>(Form, "DropPanel"); } }

        /// <summary>
        /// Com_Info is read as a two-dimensional array indexed [routine, slot].
        /// </summary>
        private object Info(int r, int i) { return Ui.Field<Array>(Form, "Com_Info").GetValue(r, i); }
        /// <summary>
        /// A negative r, the default, means the routine the form shows now.
        /// </summary>
        public string Name(int i, int r = -1) { return Ui.Field<string>(Info(r < 0 ? Routine : r, i), "Command_Name"); }
        public string Para(int i, int r = -1) { return Ui.Field<string>(Info(r < 0 ? Routine : r, i), "Para"); }
        public string Next(int i, int r = -1) { return Ui.Field<string>(Info(r < 0 ? Routine : r, i), "Next_No"); }
        public string Next2(int i, int r = -1) { return Ui.Field<string>(Info(r < 0 ? Routine : r, i), "Next_No2"); }
        public string Before(int i, int r = -1) { return Ui.Field<string>(Info(r < 0 ? Routine : r, i), "Before_No"); }
        public Point Position(int i, int r = -1)
        {
            object o = Info(r < 0 ? Routine : r, i);
            return new Point(Ui.Field<int>(o, "x"), Ui.Field<int>(o, "y"));
        }

        /// <summary>Sets a block's parameters directly, as a finished edit would.</summary>
        public void SetPara(int i, string para)
        {
            Array a = Ui.Field<Array>(Form, "Com_Info");
            object o = a.GetValue(Routine, i);
            Ui.SetField(o, "Para", para);
            // The element is written back because, when the element type is a struct, GetValue
            // hands out a boxed copy and the change would otherwise be lost.
            a.SetValue(o, Routine, i);
        }

        public PictureBox Block(int i)
        {
            return (PictureBox)Form.Controls.Find("Drop_Image" + i, true).FirstOrDefault();
        }

        /// <summary>Drops palette command number paletteNo at (x, y) of the panel; returns the slot it took or -1.</summary>
        public int Drop(int paletteNo, int x, int y)
        {
            PictureBox palette = Ui.Field<PictureBox>(Form, "DragImage" + paletteNo);
            Ui.SetField(Form, "Drag_No", paletteNo.ToString());
            // The drop handler gets screen coordinates, as DragEventArgs carries them, converted
            // from panel point (x, y).
            Point screen = DropPanel.PointToScreen(new Point(x, y));
            DataObject data = new DataObject(DataFormats.Bitmap, palette.Image);
            Ui.Call(Form, "DropPanel_DragDrop", DropPanel, new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.Copy));
            Application.DoEvents();
            // The new slot is found by scanning slots 0 to 59 for a block at exactly (x, y) with
            // the palette's command name. A refused drop leaves no such block and returns -1.
            for (int i = 0; i < 60; i++)
            {
                PictureBox b = Block(i);
                if (b != null && b.Location == new Point(x, y) && Name(i) == Fro.Get_ComName(paletteNo.ToString())) return i;
            }
            return -1;
        }

        /// <summary>Drops a palette command onto an existing block.</summary>
        public void DropOn(int paletteNo, int block)
        {
            Ui.SetField(Form, "Drag_No", paletteNo.ToString());
            DataObject data = new DataObject(DataFormats.Bitmap, Ui.Field<PictureBox>(Form, "DragImage" + paletteNo).Image);
            // The drop targets the block itself, so the event's coordinates are left at zero.
            Ui.Call(Form, "Drop_ImageDragDrop", Block(block), new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy));
        }

        private void Mouse(string handler, int block, MouseButtons button, int x, int y)
        {
            // The block is passed as sender, and x and y are relative to it.
            Ui.Call(Form, handler, Block(block), new MouseEventArgs(button, 1, x, y, 0));
        }

        /// <summary>Presses a block's connector (bottom, or right for an if's second exit), drags onto another block, releases.</summary>
        public void Join(int from, int to, bool second = false)
        {
            // The press is at (50, 45) for the bottom connector or (95, 25) for the second exit.
            // The release is the target's point (50, 25) in source-block coordinates, so a source
            // at (50, 90) and a target at (50, 170) release at (50, 105).
            int px = second ? 95 : 50, py = second ? 25 : 45;
            Point f = Position(from), t = Position(to);
            Mouse("Drop_ImageMouseDown", from, MouseButtons.Left, px, py);
            Mouse("Drop_ImageMouseMove", from, MouseButtons.Left, t.X - f.X + 50, t.Y - f.Y + 25);
            Mouse("Drop_ImageMouseUp", from, MouseButtons.Left, t.X - f.X + 50, t.Y - f.Y + 25);
        }

        /// <summary>Presses a block in its middle and drags it by (dx, dy).</summary>
        public void Move(int block, int dx, int dy)
        {
            Mouse("Drop_ImageMouseDown", block, MouseButtons.Left, 20, 10);
            Mouse("Drop_ImageMouseMove", block, MouseButtons.Left, 20 + dx, 10 + dy);
            Mouse("Drop_ImageMouseUp", block, MouseButtons.Left, 20 + dx, 10 + dy);
        }

        /// <summary>Clicks a block: selects it and opens its editors.</summary>
        public void Select(int block)
        {
            Mouse("Drop_ImageMouseDown", block, MouseButtons.Left, 20, 10);
            Mouse("Drop_ImageMouseUp", block, MouseButtons.Left, 20, 10);
            // Calling the mouse handlers does not raise Click, so the click handler is invoked
            // after the release.
            Ui.Call(Form, "Drop_Image_Click", Block(block), EventArgs.Empty);
        }

        /// <summary>Drags a selection rectangle on the empty panel.</summary>
        public void SelectArea(Rectangle area)
        {
            Ui.Call(Form, "DropPanel_MouseDown", DropPanel, new MouseEventArgs(MouseButtons.Left, 1, area.Left, area.Top, 0));
            Ui.Call(Form, "DropPanel_MouseMove", DropPanel, new MouseEventArgs(MouseButtons.Left, 1, area.Right, area.Bottom, 0));
            Ui.Call(Form, "DropPanel_MouseUp", DropPanel, new MouseEventArgs(MouseButtons.Left, 1, area.Right, area.Bottom, 0));
        }

        public void ShowRoutine(int r)
        {
            // SelectedIndexChanged fires only when the index differs, so asking for the routine
            // already shown triggers nothing.
            Ui.Field<ComboBox>(Form, "Routine_Combo").SelectedIndex = r;
        }

        /// <summary>start, the given palette commands in a column, end, all joined; returns the slots in order.</summary>
        public int[] Chain(params int[] palette)
        {
            // All blocks sit at x 50 and 80 apart. For example, Chain(2) puts start at y 10, the
            // block at y 90 and end at y 170, then joins slots 0 to 1 and 1 to 2.
            int[] slots = new int[palette.Length + 2];
            slots[0] = Drop(0, 50, 10);
            for (int i = 0; i < palette.Length; i++) slots[i + 1] = Drop(palette[i], 50, 90 + 80 * i);
            slots[slots.Length - 1] = Drop(1, 50, 90 + 80 * palette.Length);
            for (int i = 0; i + 1 < slots.Length; i++) Join(slots[i], slots[i + 1]);
            return slots;
        }

        public Control Editor(string name)
        {
            // Returns null when no such editor is open, which tests use to check that OK closed
            // the editors.
            return Form.Controls.Find(name, true).FirstOrDefault();
        }

        public void Close()
        {
            // The Yes is queued for the closing question, and Change_Step is true only while Close
            // runs.
            Ui.Answers.Enqueue(DialogResult.Yes);
            MyConst.Change_Step = true;
            Form.Close();
            MyConst.Change_Step = false;
            Form.Dispose();
            // ToList copies the open Menu forms first, because closing them changes
            // Application.OpenForms.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is Menu).ToList()) f.Close();
        }
    }
}
