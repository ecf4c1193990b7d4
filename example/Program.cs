using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ease.Controls.Example
{
	/// <summary>
	/// Puts both controls on one form, so the bevels can be seen and the boxes typed into.
	/// </summary>
	public class Program
	{
		#region "Main"

		[STAThread]
		public static void Main()
		{
			Form form = new Form();
			form.Text = "Ease.Controls";
			form.ClientSize = new Size(340, 280);

			Ease3DPanel panel = new Ease3DPanel();
			panel.Location = new Point(10, 10);
			panel.BevelInner = EPBevelType.EPBevelInset;

			EaseNum currency = new EaseNum();
			currency.Location = new Point(10, 220);

			EaseNum integer = new EaseNum();
			integer.Location = new Point(180, 220);
			integer.InputType = NumberType.Integer;
			integer.Format = "0";

			Label label = new Label();
			label.Location = new Point(10, 250);
			label.Size = new Size(320, 20);

			// The label shows the Value of the box whose text changed. A Value that does not parse
			// yet throws, and EaseNum drops what its TextChange handler throws.
			currency.TextChange += delegate { label.Text = "Value: " + currency.Value; };
			integer.TextChange += delegate { label.Text = "Value: " + integer.Value; };

			form.Controls.AddRange(new Control[] { panel, currency, integer, label });
			Application.Run(form);
		}

		#endregion
	}
}
