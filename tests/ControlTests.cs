/*
 * Tests both controls, each hosted on a real form shown at the screen's top-left corner. The
 * EaseNum tests reach the inner TextBox through reflection and raise its protected event methods,
 * as the window would. The panel tests read back the pixels the panel painted on screen. Each test
 * shows its own form at the same place and reads the screen or the open forms, so tests run one at
 * a time.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Ease.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ease.Controls.Tests
{
	/// <summary>
	/// The jobs of both controls, each control on a shown Form as a program hosts it.
	/// </summary>
	public class ControlTests
	{
		#region Helpers

		/// <summary>
		/// The tests expect highlight edges of a bevel in this color and shadow edges in Dark.
		/// </summary>
		private static readonly Color Light = SystemColors.ControlLightLight;
		private static readonly Color Dark = SystemColors.ControlDark;

		/// <summary>
		/// Shows a form holding the control and runs the test on it.
		/// </summary>
		private static void OnForm(Control control, Action test)
		{
			// Disposing the form also disposes the control added to it, so each test hosts a fresh
			// control.
			using (Form form = new Form())
			{
				// Manual placement at (0,0) keeps the whole 400x300 client area on screen, which
				// the pixel tests need.
				form.StartPosition = FormStartPosition.Manual;
				form.Location = new Point(0, 0);
				form.ClientSize = new Size(400, 300);
				form.Controls.Add(control);
				form.Show();
				// Lets the form handle its pending show and paint messages before the test reads
				// pixels or raises events.
				Application.DoEvents();
				test();
			}
		}

		/// <summary>
		/// Raises a protected event method of the control as Windows Forms raises it.
		/// </summary>
		private static void Raise(Control control, string method, EventArgs e)
		{
			// Invoke dispatches virtually, so the control's own override runs and then the
			// handlers attached to the event.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		private static TextBox Box(EaseNum num)
		{
			// Relies on the inner text box being the control's first child.
			return (TextBox)num.Controls[0];
		}

		/// <summary>
		/// Whether the inner text box lets the key through at the caret's position.
		/// </summary>
		private static bool Takes(EaseNum num, string text, int caret, char key)
		{
			Box(num).Text = text;
			Box(num).SelectionStart = caret;
			KeyPressEventArgs e = new KeyPressEventArgs(key);
			Raise(Box(num), "OnKeyPress", e);
			// A key filter refuses a key by setting Handled, so an unhandled key counts as taken.
			return !e.Handled;
		}

		/// <summary>
		/// Leaves the box with the text in it, closes any message box that this shows and
		/// returns its title.
		/// </summary>
		private static string Leave(EaseNum num, string text)
		{
			string title = null;
			// The timer ticks on this thread while a modal loop runs inside OnValidated. If
			// nothing modal opens, the timer is disposed before it ever ticks and the title stays
			// null.
			using (Timer timer = new Timer())
			{
				timer.Interval = 100;
				timer.Tick += (s, e) =>
				{
					// Treats the most recently opened form, when it is not the host, as the one
					// the control showed.
					Form box = Application.OpenForms[Application.OpenForms.Count - 1];
					if (box != num.FindForm())
					{
						title = box.Text;
						box.Close();
					}
				};
				timer.Start();
				Box(num).Text = text;
				Raise(Box(num), "OnValidated", EventArgs.Empty);
			}
			return title;
		}

		/// <summary>
		/// The panel's pixels as they are on the screen.
		/// </summary>
		private static Bitmap Screen(Ease3DPanel panel)
		{
			// Flushes pending repaints so the screen shows the panel's current state; the panel
			// must not be covered.
			Application.DoEvents();
			Bitmap bmp = new Bitmap(panel.Width, panel.Height);
			using (Graphics g = Graphics.FromImage(bmp))
				g.CopyFromScreen(panel.PointToScreen(Point.Empty), Point.Empty, panel.Size);
			return bmp;
		}

		private static void AssertColor(Color expected, Bitmap bmp, int x, int y)
		{
			// Compares ARGB values, since Color.Equals would also compare whether a color is named
			// or known.
			Assert.Equal(expected.ToArgb(), bmp.GetPixel(x, y).ToArgb());
		}

		#endregion

		#region Ease3DPanel

		/// <summary>
		/// With the default width 5 on a 320x200 panel, the outer bevel lies on rows and columns 0,
		/// 199 and 319. Row 5 shows the back color until an inset inner bevel is drawn at 5, 194
		/// (199-5) and 314 (319-5).
		/// </summary>
		[Fact]
		public void PanelDrawsRaisedOuterAndInsetInnerBevels()
		{
			Ease3DPanel panel = new Ease3DPanel();
			OnForm(panel, () =>
			{
				Assert.Equal(5, panel.BorderWidth);
				Assert.Equal(EPBevelType.EPBevelNone, panel.BevelInner);
				Bitmap bmp = Screen(panel);
				AssertColor(Light, bmp, 160, 0);
				AssertColor(Light, bmp, 0, 100);
				AssertColor(Dark, bmp, 160, 199);
				AssertColor(Dark, bmp, 319, 100);
				AssertColor(panel.BackColor, bmp, 160, 5);

				panel.BevelInner = EPBevelType.EPBevelInset;
				bmp = Screen(panel);
				AssertColor(Dark, bmp, 160, 5);
				AssertColor(Dark, bmp, 5, 100);
				AssertColor(Light, bmp, 160, 194);
				AssertColor(Light, bmp, 314, 100);
			});
		}

		[Fact]
		public void PanelRedrawsBevelsWhenResizedOrSet()
		{
			Ease3DPanel panel = new Ease3DPanel();
			OnForm(panel, () =>
			{
				// After the resize, the shadow edges move to row 99 and column 199.
				panel.Size = new Size(200, 100);
				Bitmap bmp = Screen(panel);
				AssertColor(Dark, bmp, 100, 99);
				AssertColor(Dark, bmp, 199, 50);

				panel.BevelOuter = EPBevelType.EPBevelInset;
				AssertColor(Dark, Screen(panel), 100, 0);
				panel.BevelInner = EPBevelType.EPBevelRaised;
				AssertColor(Light, Screen(panel), 100, 5);
				// Width 10 moves the inner bevel to row 10 and column 189 (199-10), and row 5 goes
				// back to the back color.
				panel.BorderWidth = 10;
				bmp = Screen(panel);
				AssertColor(Light, bmp, 100, 10);
				AssertColor(Dark, bmp, 189, 50);
				AssertColor(panel.BackColor, bmp, 100, 5);
			});
		}

		#endregion

		#region EaseNum

		[Fact]
		public void KeyFilterTakesDigitsOnePointAndALeadingMinus()
		{
			EaseNum num = new EaseNum();
			OnForm(num, () =>
			{
				Assert.True(Takes(num, "12", 2, '7'));
				Assert.True(Takes(num, "12", 2, '\b'));
				Assert.False(Takes(num, "12", 2, 'a'));
				Assert.True(Takes(num, "12", 2, '.'));
				Assert.True(Takes(num, "12", 0, '-'));
				// A minus sign is taken only at caret position 0.
				Assert.False(Takes(num, "1", 1, '-'));
			});
		}

		[Fact]
		public void KeyFilterRefusesASecondPointOrMinusAndThePointForIntegers()
		{
			EaseNum num = new EaseNum();
			OnForm(num, () =>
			{
				Assert.False(Takes(num, "1.2", 3, '.'));
				Assert.False(Takes(num, "-12", 0, '-'));
				foreach (NumberType type in new[] { NumberType.SmallInteger, NumberType.Integer, NumberType.LargeInteger })
				{
					num.InputType = type;
					Assert.False(Takes(num, "12", 2, '.'));
				}
			});
		}

		[Fact]
		public void LeavingTheBoxFormatsItsText()
		{
			EaseNum num = new EaseNum();
			OnForm(num, () =>
			{
				Assert.Null(Leave(num, "12.5"));
				Assert.Equal("12.50", Box(num).Text);
				Assert.Null(Leave(num, ""));
				Assert.Equal("0.00", Box(num).Text);
				num.InputType = NumberType.Integer;
				Assert.Null(Leave(num, "12"));
				// Leaving again with the already formatted text checks that the integer format
				// still parses.
				Assert.Null(Leave(num, Box(num).Text));
				Assert.Equal(12, num.Value);
			});
		}

		[Fact]
		public void LeavingTheBoxWithBadTextShowsErrorResetsAndRefocuses()
		{
			EaseNum num = new EaseNum();
			Button other = new Button();
			OnForm(num, () =>
			{
				num.Parent.Controls.Add(other);
				other.Focus();
				// Another control has focus, yet after the error the focus goes back into the box.
				Assert.Equal("Error", Leave(num, "1-2"));
				Assert.Equal("0.00", Box(num).Text);
				Assert.True(num.ContainsFocus);
			});
		}

		[Fact]
		public void ValueParsesTheTextAsTheInputType()
		{
			EaseNum num = new EaseNum();
			OnForm(num, () =>
			{
				num.Value = 12.5m;
				// Setting Value writes the value's plain text, not the Format.
				Assert.Equal("12.5", Box(num).Text);
				Assert.Equal(12.5m, num.Value);
				num.InputType = NumberType.Decimal;
				Assert.IsType<decimal>(num.Value);
				num.InputType = NumberType.Single;
				Assert.IsType<float>(num.Value);
				num.InputType = NumberType.Double;
				Assert.IsType<double>(num.Value);
				num.InputType = NumberType.SmallInteger;
				Assert.IsType<short>(num.Value);
				num.InputType = NumberType.Integer;
				num.Value = 42;
				Assert.Equal(42, num.Value);
				num.InputType = NumberType.LargeInteger;
				Assert.IsType<long>(num.Value);
			});
		}

		[Fact]
		public void ValueLetsParseErrorsReachTheCaller()
		{
			EaseNum num = new EaseNum();
			OnForm(num, () =>
			{
				num.Value = "abc";
				Assert.Throws<FormatException>(() => num.Value);
			});
		}

		[Fact]
		public void InputTypeResetsTheText()
		{
			EaseNum num = new EaseNum();
			OnForm(num, () =>
			{
				num.InputType = NumberType.Integer;
				Assert.Equal("0", Box(num).Text);
				num.InputType = NumberType.Double;
				Assert.Equal("0.00", Box(num).Text);
			});
		}

		[Fact]
		public void BoxKeepsItsHeightMinimumWidthAndForeColor()
		{
			EaseNum num = new EaseNum();
			OnForm(num, () =>
			{
				num.Size = new Size(5, 40);
				// Width 5 rises to 10 and height 40 falls to 20, and the box fills the whole
				// control.
				Assert.Equal(new Size(10, 20), num.Size);
				Assert.Equal(new Rectangle(0, 0, 10, 20), Box(num).Bounds);
				num.ForeColor = Color.Red;
				Assert.Equal(Color.Red, Box(num).ForeColor);
			});
		}

		[Fact]
		public void BoxRaisesTextChangeAndGotFocusAndNeedsNoHandler()
		{
			EaseNum num = new EaseNum();
			OnForm(num, () =>
			{
				Box(num).Text = "1";
				Raise(Box(num), "OnEnter", EventArgs.Empty);
				// The earlier text change and enter raise with no handler attached must not throw.
				// Only events raised after attaching count: one text assignment plus one Value set
				// gives 2.
				int changes = 0, entered = 0;
				num.TextChange += (s, e) => changes++;
				num.GotFocus += (s, e) => entered++;
				Box(num).Text = "2";
				num.Value = 3;
				Raise(Box(num), "OnEnter", EventArgs.Empty);
				Assert.Equal(2, changes);
				Assert.Equal(1, entered);
			});
		}

		#endregion
	}
}
