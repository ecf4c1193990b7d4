/*
 * EaseNum wraps a single TextBox that filters typed characters in KeyPress, then on Validated
 * parses the text as the type chosen by InputType and rewrites it with the Format string.
 * RefreshText supplies a zero default whenever the type changes, the box is left empty or parsing
 * fails. Value parses the current text again on each read. Text changes and entry into the box are
 * passed on through the TextChange and GotFocus events.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ease.Controls
{
	/// <summary>
	/// Currency and Decimal both parse as decimal; the three integer kinds are the only ones that
	/// reject a decimal point while typing.
	/// </summary>
	public enum NumberType
	{
		Currency = 0,
		Decimal,
		Single,
		Double,
		SmallInteger,
		Integer,
		LargeInteger
	}
	/// <summary>
	/// Text box that accepts and formats numeric input.
	/// </summary>
	public class EaseNum : System.Windows.Forms.UserControl
	{
		#region Components

		private System.ComponentModel.Container components = null;
		
		#endregion

		#region Variables

		#region Controls

		private System.Windows.Forms.TextBox txtNumber;

		#endregion

		#region other variables

		/// <summary>
		/// Format string passed to ToString during validation; its default "0.00" also applies to
		/// integer types.
		/// </summary>
		private string m_sFormat;
		private NumberType m_nNumberType;

		#endregion
		#endregion

		#region "Base Constructor"

		public EaseNum()
		{
			m_sFormat = "0.00";
			m_nNumberType = NumberType.Currency;
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null)
					components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// txtNumber
			// 
			this.txtNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(144, 20);
			this.txtNumber.TabIndex = 0;
			this.txtNumber.Text = "0.00";
			this.txtNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtNumber.KeyPress +=new KeyPressEventHandler(txtNumber_KeyPress);
			this.txtNumber.Validated +=new EventHandler(txtNumber_Validated);
			this.txtNumber.TextChanged +=new EventHandler(txtNumber_TextChanged);
			this.txtNumber.Enter +=new EventHandler(txtNumber_Enter);
			// 
			// EaseNum
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.txtNumber
																	  });
			this.Name = "EaseNum";
			this.Size = new System.Drawing.Size(150, 25);
			this.ForeColorChanged +=new EventHandler(EaseNum_ForeColorChanged);
			this.Resize +=new EventHandler(EaseNum_Resize);
			this.ResumeLayout(false);
		}

		#endregion

		#region "Events Fired."
		/// <summary>
		/// Raised from txtNumber_TextChanged for every change of the inner box's text.
		/// </summary>
		public event EventHandler TextChange;

		public event EventHandler GotFocus;

		#endregion

		#region "Properties"

		/// <summary>
		/// Sets and gets the numeric variable type
		/// </summary>
		[Category("Behavior"), Description("Sets the numeric type allowed")]
		public NumberType InputType
		{
			get{return m_nNumberType;}
			set
			{
				m_nNumberType = value;
				// Overwrites any current entry with the new type's zero default.
				RefreshText();
			}
		}

		/// <summary>
		/// Sets and gets the numeric format of the numeric variable
		/// </summary>
		[Category("Behavior"), Description("Sets the numeric value format")]
		public string Format
		{
			get{return m_sFormat;}
			// The current text is not reformatted here; the new format only takes effect at the
			// next validation.
			set{m_sFormat = value;}
		}

		/// <summary>
		/// Sets and gets the numeric variable value
		/// </summary>
		[Category("Behavior"), Description("Sets the numeric type value")]
		public object Value
		{
			// Parse exceptions are not caught here and reach the caller. The integer cases use
			// NumberStyles.Number so that text such as "1,234" or "5.00" still parses. "5.00" is
			// what the default "0.00" format produces for an Integer value of 5.
			get
			{
				object oVal = 0;
				switch (m_nNumberType)
				{
					case NumberType.Currency:
						oVal = decimal.Parse(this.txtNumber.Text);
						break;
					case NumberType.Single:
						oVal = float.Parse(this.txtNumber.Text);
						break;
					case NumberType.Double:
						oVal = Double.Parse(this.txtNumber.Text);
						break;
					case NumberType.Decimal:
						oVal = decimal.Parse(this.txtNumber.Text);
						break;
					case NumberType.SmallInteger:
						oVal = short.Parse(this.txtNumber.Text, NumberStyles.Number);
						break;
					case NumberType.Integer:
						oVal = Int32.Parse(this.txtNumber.Text, NumberStyles.Number);
						break;
					case NumberType.LargeInteger:
						oVal = Int64.Parse(this.txtNumber.Text, NumberStyles.Number);
						break;
				}
				return oVal;
			}
			// The text is stored unformatted; Format is applied only when the box is next
			// validated.
			set{this.txtNumber.Text = value.ToString();}
		}
		#endregion

		#region "Private Events"

		private void EaseNum_Resize(object sender, System.EventArgs e)
		{
			// Width is kept at least 10 and height fixed at 20, and the text box is stretched over
			// the whole control.
			if (this.Width <= 10) this.Width = 10;
			this.Height = 20;
			this.txtNumber.Top = 0;
			this.txtNumber.Left = 0;
			this.txtNumber.Width = this.Width;
			this.txtNumber.Height = this.Height;
		}
		#endregion

		#region "Private Method Calls"
		private void txtNumber_KeyPress(object sender, KeyPressEventArgs e)
		{
			// nDeci counts how many of the typed character the text already holds; setting it to 1
			// forces rejection.
			int nCount=0, nDeci=0;
			string strChar="";
			switch (e.KeyChar)
			{
				case '\b':
					e.Handled = false;
					break;
				case '.':
					switch (m_nNumberType)
					{
						case NumberType.SmallInteger:
						case NumberType.Integer:
						case NumberType.LargeInteger:
							nDeci = 1;
							break;
						default:
							for (;nCount<this.txtNumber.Text.Length;nCount++)
							{
								strChar = this.txtNumber.Text.Substring(nCount, 1);
								if (strChar == ".")
									nDeci++;
							}
							break;
					}
					// Handled = true discards the key, so a '.' is accepted only while the text
					// has none.
					e.Handled = !(nDeci == 0);
					break;
				case '-':
					// A minus is accepted only with the caret at position 0 and no minus
					// already in the text.
					if (this.txtNumber.SelectionStart > 0)
						e.Handled = true;
					else
					{
						for (;nCount<this.txtNumber.Text.Length;nCount++)
						{
							strChar = this.txtNumber.Text.Substring(nCount, 1);
							if (strChar == "-")
								nDeci++;
						}
						e.Handled = !(nDeci == 0);
					}
					break;
				default:
					// Backspace is handled above; every other non-digit character is discarded.
					if (!(Char.IsDigit(e.KeyChar)))
						e.Handled = true;
					break;
			}
		}

		private void txtNumber_Validated(object sender, EventArgs e)
		{
			// An empty box is replaced by the zero default, so it ends up formatted as zero.
			if (this.txtNumber.Text.Equals(""))
				RefreshText();
			string sVal = this.txtNumber.Text;
			try
			{
				// Example: Currency text "12.5" with format "0.00" parses to 12.5 and is written
				// back as "12.50".
				switch (m_nNumberType)
				{
					case NumberType.Currency:
						Decimal dVal = Decimal.Parse(sVal);
						sVal = dVal.ToString(m_sFormat);
						break;
					case NumberType.Single:
						Single fVal = Single.Parse(sVal);
						sVal = fVal.ToString(m_sFormat);
						break;
					case NumberType.Double:
						Double daVal = Double.Parse(sVal);
						sVal = daVal.ToString(m_sFormat);
						break;
					case NumberType.Decimal:
						Decimal deVal = Decimal.Parse(sVal);
						sVal = deVal.ToString(m_sFormat);
						break;
					case NumberType.SmallInteger:
						Int16 uVal = Int16.Parse(sVal, NumberStyles.Number);
						sVal = uVal.ToString(m_sFormat);
						break;
					case NumberType.Integer:
						Int32 iVal = Int32.Parse(sVal, NumberStyles.Number);
						sVal = iVal.ToString(m_sFormat);
						break;
					case NumberType.LargeInteger:
						Int64 lVal = Int64.Parse(sVal, NumberStyles.Number);
						sVal = lVal.ToString(m_sFormat);
						break;
				}
				this.txtNumber.Text = sVal;
			}
			catch (Exception ex)
			{
				// Reached for text like "-" alone, or 40000 as SmallInteger (above Int16's maximum
				// of 32767); the message is shown, the text is reset and focus returns to the
				// control.
				MessageBox.Show(ex.Message, "Error");
				RefreshText();
				this.Focus();
			}
		}

		/// <summary>
		/// Method used to make sure the numeric variable has a numeric value.
		/// </summary>
		private void RefreshText()
		{
			// These defaults are not passed through m_sFormat.
			switch (m_nNumberType)
			{
				case NumberType.SmallInteger:
					this.txtNumber.Text = "0";
					break;
				case NumberType.Integer:
					this.txtNumber.Text = "0";
					break;
				case NumberType.LargeInteger:
					this.txtNumber.Text = "0";
					break;
				case NumberType.Currency:
					this.txtNumber.Text = "0.00";
					break;
				case NumberType.Decimal:
					this.txtNumber.Text = "0.00";
					break;
				case NumberType.Double:
					this.txtNumber.Text = "0.00";
					break;
				case NumberType.Single:
					this.txtNumber.Text = "0.00";
					break;
			}
		}

		private void txtNumber_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// With no subscriber the event is null and the resulting exception is swallowed,
				// as are exceptions thrown by handlers.
				TextChange(sender, e);
			}
			catch {}
		}

		private void EaseNum_ForeColorChanged(object sender, EventArgs e)
		{
			this.txtNumber.ForeColor = this.ForeColor;
		}

		private void txtNumber_Enter(object sender, System.EventArgs e)
		{
			try
			{
				// Same pattern as TextChange: a missing subscriber or a throwing handler is
				// silently ignored.
				GotFocus(sender, e);
			}
			catch{}
		}
		#endregion
	}
}
